/*
 * When a PlayerInfo object exists, sets playerCount to the number of active entries and prunes
 * inactive entries from the faction and race lists.
 */
using UnityEngine;

public class PlayerConfig : MonoBehaviour
{
    public static PlayerConfig instance;

    public GameObject playerPrefab;
    public int playerCount;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (PlayerInfo.instance)
        {
            playerCount = 0;
            // Walks backwards so that RemoveAt never shifts an index still to be visited. Example:
            // [on, off, on] gives 2 and drops entry 1.
            for(int i = PlayerInfo.instance.activePlayers.Count - 1; i >=0; i--)
            {
                if(PlayerInfo.instance.activePlayers[i])
                {
                    playerCount++;
                }
                else
                {
                    PlayerInfo.instance.playerFactions.RemoveAt(i);
                    PlayerInfo.instance.playerRaces.RemoveAt(i);
                }
            }
        }
    }
}
