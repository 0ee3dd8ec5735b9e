/*
 * Runs one round of the game. It holds the score and pause flag as statics shared with the player
 * script, spawns rune pickups away from the player, and tracks remaining steps. Each frame it
 * shows the score, the steps and the resume countdown. Awake resets the board and makes sure a
 * best score is stored. The player script sends BuShu, IsWin and Create in that order, so a reward
 * is counted before the loss check and a new pickup follows. Continue starts a three-second
 * countdown that clears stop when it ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class luoji : MonoBehaviour {
    //分数
    public static int fenshu;
    //stop禁制
    public static bool stop;
    public Text dfb;
    public Text bsb;
    public GameObject stopobj;
    public GameObject loseobj;
    //那符文集
    public GameObject[] fuwenji;
    public GameObject player;
    public Transform wallup, walldown, wallleft, wallright;
    //時时
    public GameObject timerss;     
    public Text timers;            
    public bool istime = false;
    public GameObject chumoping;
    //三步
    public int bushu = 3;
    //時间
    public float time = 3f;
    //开始时生产片跟符文
    void Awake()
    {
        Chushihua();
        // Seeds maxGrade with 0 on first run so the start menu and IsWin always find the key.
        if (!PlayerPrefs.HasKey("maxGrade"))
        {
            PlayerPrefs.SetInt("maxGrade", 0);
        }
    }
 
    void Update () {
        if(istime)
        {
            time -= Time.deltaTime;
            timers.text = ((int)time).ToString();
            // Unpauses a little before zero; the label shows truncated seconds, so it counts 2, 1,
            // 0 before the countdown object hides.
            if(time <= 0.2)
            {
                stop = false;
                timerss.SetActive(false);
                time = 3f;
                istime = false;
            }
        }

        dfb.text=fenshu.ToString();
        bsb.text=bushu.ToString();

        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Stop();
            }
        }
    }
    //加分
    public static void Defen()
    {
        fenshu++;
    }
    //暂停菜单
    public void Continue()
    {
        stopobj.SetActive(false);
        timerss.SetActive(true);
        istime = true;
        chumoping.SetActive(true);
    }
    public void Stop()
    {
        stop = true;
        stopobj.SetActive(true);
        chumoping.SetActive(false);
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void Menu()
    {
        SceneManager.LoadScene("start");
    }

    //生產新片
    public void Create(){
        //根据玩家位置随机生成位置
        int AwayX,AwayY;
        AwayX =(int)( player.transform.position.x * 10);
        AwayY =(int)(player.transform.position.y * 10);
        // MathIndex picks the rune type below: 0 to 75 gives fuwenji[0] (76 of 100), 76 to 90
        // gives fuwenji[2] (15), 91 to 99 gives fuwenji[1] (9).
        int MathIndex = Random.Range(0,100);
        int X = Random.Range(-25, AwayX-20)/10;
        int Y = Random.Range(-40,AwayY -20)/10;

        // Positions are in tenths of a unit and are truncated back to whole units, placing the
        // rune on the far side from the player. Example: a player at (0.5, -1.2) gives AwayX 5 and
        // AwayY -12. Y = Random.Range(8, 38)/10 is 0 to 3, and X = Random.Range(-25, -15)/10 is -2
        // or -1, since the int maximum is exclusive.
        if(AwayY <= 0) {Y = Random.Range(AwayY+20, 38)/10;
        if(AwayX > 0){X = Random.Range(-25, AwayX-20)/10;}
        else{X = Random.Range(AwayX+20, 26)/10;}
        }
        else{
            Y = Random.Range(-40,AwayY -20)/10;
        if(AwayX > 10) {X = Random.Range(-20, AwayX-20)/10;}
        else{
            X = Random.Range(AwayX+20, 22)/10;
        }
        }

        
        Vector2 createPosition = new Vector2(X,Y);
        if(MathIndex <= 75){
       //符文
        Instantiate(fuwenji[0], createPosition, Quaternion.identity);}
        else if (MathIndex <= 90 && MathIndex > 75)
        {
            
          Instantiate(fuwenji[2], createPosition, Quaternion.identity);          
        }

        else{Instantiate(fuwenji[1], createPosition, Quaternion.identity);
        }
    }

    //步数
    public void BuShu(int a){
        bushu+=a;
    }
    //恢復初始化
    public void Too(){
        loseobj.SetActive(false);
        SceneManager.LoadScene("001");
        Chushihua();
        stop = false;
        
        }
    //初始化
    public void Chushihua(){
        WallReset();
        fenshu=0;
        bushu =3;
        stop=false;
        player.transform.position = new Vector3(0,0,0);
        Create();
        chumoping.SetActive(true);
    }
    //判断失败
    public void IsWin(){
        if(bushu <= 0)
        {
            stop = true;
            if (fenshu > PlayerPrefs.GetInt("maxGrade"))
            {
                PlayerPrefs.SetInt("maxGrade", fenshu);
            }
            loseobj.SetActive(true);
            chumoping.SetActive(false);
        }
    }
    //墙壁動作
    private void WallReset()
    {
        Vector3 corner = Camera.main.ScreenToWorldPoint( new Vector2(Screen.width, Screen.height));
        wallup.position = new Vector3(0, corner.y-0.5f, 0);
        walldown.position = new Vector3(0, -corner.y, 0);
        wallright.position = new Vector3(corner.x, 0, 0);
        wallleft.position = new Vector3(-corner.x, 0, 0);
    }
}
