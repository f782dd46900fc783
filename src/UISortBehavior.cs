/*
 * Keeps this object's renderer drawn just behind a chosen NGUI widget. In each LateUpdate it sets
 * the render queue of each of the renderer's materials to one below the widget's draw call queue.
 */
using UnityEngine;

public class UISortBehavior : MonoBehaviour
{
    #region Public Variables

    public UIWidget       widgetInFrontOfMe;

    #endregion

    #region Private Variables

    [System.NonSerialized]
    private Renderer      m_renderer;

    #endregion

    #region MonoBehaviour Methods

    private void Awake()
    {
        m_renderer = GetComponent<Renderer>();
    }

    private void LateUpdate()
    {
        // Until the widget has a draw call, nothing changes.
        if (widgetInFrontOfMe != null && widgetInFrontOfMe.drawCall != null)
        {
            int renderQueue = widgetInFrontOfMe.drawCall.renderQueue - 1;

            // Renderer.materials returns per-renderer material instances, so the queue change
            // affects only this renderer.
            foreach (Material m in m_renderer.materials)
            {
                m.renderQueue = renderQueue;
            }
        }
    }

    #endregion
}
