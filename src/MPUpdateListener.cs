/*
 * Declares callbacks for received updates, finished players, leaving a room, departures, set
 * values and switches.
 */
using UnityEngine;

public interface MPUpdateListener
{
    void UpdateReceived(string participantId, float index);
    void PlayerFinished(string senderId, float finalTime);     
    void LeftRoomConfirmed();
    void PlayerLeftRoom(string participantId);
    void PlayerSet(string senderId, float value);
    void Switch(string senderId, float index);
}
