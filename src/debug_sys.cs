/*
 * Debug text overlay. Static setters let other code report connection time, ping, lag and room
 * status. Each frame while isDebug is on, the text is rebuilt from those values and the game state
 * in mt.
 */
using UnityEngine;

public class debug_sys : MonoBehaviour
{
    public TextMesh deb;
    public bool isDebug;
    public bool isDebugOld;
    public static float connectionTime;
    public static float pingTime;
    public static gameModes.emodes gameMode;
    public static gameModes.emodes fGameMode;
    public static GP_RTM_Room gPRoom;
    public static float lag;

    public static void SetTimeConnection(float connection_Time) => connectionTime = connection_Time;

    public static void SetTimePing(float ping_Time) => pingTime = ping_Time;

    public static void SetTimeLag(float lag_Time) => lag = lag_Time;

    public static void SetRoomStatus(GP_RTM_Room status) => gPRoom = status;

    private void Start()
    {
    }

    private void Update()
    {
        // Clearing once on a toggle leaves the text blank after debugging is switched off.
        if (isDebug != isDebugOld)
        {
            deb.text = string.Empty;
            isDebugOld = isDebug;
        }
        if (!isDebug)
            return;
        deb.text = string.Empty;
        gameMode = mt.mode;
        fGameMode = mt.fmode;
        deb.text = deb.text + "Player: " + mt.player + "\n";
        deb.text = deb.text + "Game Mode: " + gameMode + "\n";
        deb.text = deb.text + "Force Game Mode: " + fGameMode + "\n";
        // The "00.0" part keeps at least two integer digits and one decimal, so 3.456 shows
        // "03.5". The ping format gives "3.5", and the lag format "0.0#" shows 0.12 as "0.12" and
        // 0.1 as "0.1".
        deb.text = deb.text + "Connection Time: " + connectionTime.ToString("#######00.0").Trim() + "\n";
        deb.text = deb.text + "Ping Time: " + pingTime.ToString("#######0.0").Trim() + "\n";
        // Session lines appear only while mt.mscript exists.
        if (mt.mscript != null)
        {
            deb.text = deb.text + "Start Game: " + mt.mscript.startgame + "\n";
            deb.text = deb.text + "End Game: " + mt.mscript.endgame + "\n";
            deb.text = deb.text + "Stream Instance: " + mt.mscript.GetComponent<streaming>().instance + "|" + streaming.connectOK + "\n";
        }
        deb.text = deb.text + "LAG: " + lag.ToString("#######0.0#").Trim() + "\n";
        deb.text = deb.text + "Max Goal: " + mt.maxGoals + "\n";
    }
}
