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
        TextMesh deb1 = deb;
        string str1 = deb1.text + "Player: " + mt.player + "\n";
        deb1.text = str1;
        TextMesh textMesh1 = deb;
        string str2 = textMesh1.text + "Game Mode: " + (object) gameMode + "\n";
        textMesh1.text = str2;
        TextMesh textMesh2 = deb;
        string str3 = textMesh2.text + "Force Game Mode: " + (object) fGameMode + "\n";
        textMesh2.text = str3;
        deb.text = deb.text + "Connection Time: " + connectionTime.ToString("#######00.0").Trim() + "\n";
        deb.text = deb.text + "Ping Time: " + pingTime.ToString("#######0.0").Trim() + "\n";
        if ((Object) mt.mscript != (Object) null)
        {
            TextMesh textMesh3 = deb;
            string str4 = textMesh3.text + "Start Game: " + (object) mt.mscript.startgame + "\n";
            textMesh3.text = str4;
            TextMesh textMesh4 = deb;
            string str5 = textMesh4.text + "End Game: " + (object) mt.mscript.endgame + "\n";
            textMesh4.text = str5;
            TextMesh textMesh5 = deb;
            string str6 = textMesh5.text + "Stream Instance: " + (object) mt.mscript.GetComponent<streaming>().instance + "|" + (object) streaming.connectOK + "\n";
            textMesh5.text = str6;
        }
        deb.text = deb.text + "LAG: " + lag.ToString("#######0.0#").Trim() + "\n";
        TextMesh textMesh6 = deb;
        string str7 = textMesh6.text + "Max Goal: " + (object) mt.maxGoals + "\n";
        textMesh6.text = str7;
    }
}
