/*
 * StartTween runs the Tween coroutine on this object, and the coroutine only waits 0.2 seconds of
 * scaled game time before it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenManager : MonoBehaviour 
{
    public GameObject open_packs_button;
    public GameObject multiplayer_button;
    public GameObject my_cards_button;
    public GameObject my_club_button;
    public GameObject earn_coins_button;
    public GameObject store_button;

    private float fill;

    public void StartTween()
    {
        // The coroutine belongs to this MonoBehaviour and stops if its GameObject is deactivated
        // or destroyed.
        StartCoroutine(Tween());
    }

    public IEnumerator Tween()
    {      
        yield return new WaitForSeconds(0.2f);
    }
}
