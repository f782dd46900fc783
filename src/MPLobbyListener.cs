/*
 * Declares callbacks for showing a lobby status message and hiding the lobby.
 */
using UnityEngine;

public interface MPLobbyListener
{
    void SetLobbyStatusMessage(string message);
    void HideLobby();
}
