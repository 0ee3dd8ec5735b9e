/*
 * Drives the player piece: it spins until launched by touch or Space, flies until it collides,
 * then stops and spins again. Each launch costs a step, and each rune touched grants steps, and
 * sometimes score and spin speed, via messages to the object found as suniu. walk blocks a second
 * launch mid-flight, isAtk adds a cooldown between launches, and luoji.stop freezes both.
 */
using UnityEngine;

public class play : MonoBehaviour {

    public Rigidbody2D playrig;
    public GameObject qiu;
    public GameObject suniu;
    //判断指令状态
    public bool walk;
    public bool ischumo;


    //rota值
    public bool isrota = true;
    public int rotavalue = 100;

    public bool isAtk = true;
    private float time = 1;
    
	void Start () {
        playrig = this.transform.GetComponent<Rigidbody2D>();
        suniu = GameObject.Find("suniu");
	}

	void Update () {
        if(isrota && !luoji.stop){
            //片的自動旋轉
            this.transform.Rotate(0,0,rotavalue*Time.deltaTime);
        }
        // Chumo only sets ischumo, so a touch launch waits for the same conditions as Space and is
        // consumed here.
        if(ischumo && !luoji.stop && !walk && isAtk)
        {
            isAtk = false;
            Caozuo();
                //然後變true
                walk = true;
            ischumo = false;
        }

            //操作
        if (Input.GetKeyDown (KeyCode.Space) && !luoji.stop && !walk && isAtk)
        {
            isAtk = false;
            Caozuo();
                    //然後變true
                walk = true;
             ischumo = false;
        }

            //大於某个値限制旋轉速度
        if (rotavalue >= 300)
        {
            rotavalue = 300;
        }

        if(!isAtk)
        {
            time -= Time.deltaTime;
            // Counting from 1 down to 0.1 re-enables launching about 0.9 seconds after it was
            // spent, unless OnCollisionStay2D restores it sooner.
            if(time <= 0.1f)
            {
                time = 1f;
                isAtk = true;
            }
        }

    }
    
    public void Chumo()
    {
        ischumo = true;
        print("2");
    
    }

        //碰到符文
    void OnCollisionEnter2D(Collision2D col){
        // fushione grants one step and a point, fushitwo two steps and a point, fushi two steps
        // only. BuShu goes before IsWin, so with 0 steps left, touching fushione brings bushu to 1
        // and the round goes on.
        if (col.gameObject.tag == "fushione")
        {
            Destroy(col.gameObject);
            qiu.SetActive(true);
            isrota = true;
            //步数+1
            playrig.velocity = new Vector2(0, 0);
            suniu.SendMessage("BuShu",1);
            //＋分
            luoji.Defen();
            //判斷是不是到了失敗狀態
            suniu.SendMessage("IsWin");
            //生成新的片
            suniu.SendMessage("Create");
            walk = false;
            rotavalue += 5;
        }
        if (col.gameObject.tag == "fushitwo")
        {
            Destroy(col.gameObject);
            qiu.SetActive(true);
            isrota = true;
            //步数+2
            playrig.velocity = new Vector2(0, 0);
            suniu.SendMessage("BuShu",2);
            //＋分
            luoji.Defen();
            suniu.SendMessage("IsWin");
            suniu.SendMessage("Create");
            walk = false;
            rotavalue += 5;
        }

        if (col.gameObject.tag == "fushi")
        {
            Destroy(col.gameObject);
            qiu.SetActive(true);
            isrota = true;
            //步数+2
            playrig.velocity = new Vector2(0, 0);
            suniu.SendMessage("BuShu", 2);

            suniu.SendMessage("IsWin");
            suniu.SendMessage("Create");
            walk = false;
        }
        else
        {
            qiu.SetActive(true);
            isrota = true;
            walk = false;
            suniu.SendMessage("IsWin");
        }
    }
    /// <summary>
    /// Repeats the collision handling while contact persists and also restores isAtk at once, so a
    /// piece resting against something can launch again without the cooldown.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "fushione")
        {
            Destroy(col.gameObject);
            qiu.SetActive(true);
            isrota = true;
            //步数+1
            playrig.velocity = new Vector2(0, 0);
            suniu.SendMessage("BuShu", 1);
            //＋分
            luoji.Defen();
            suniu.SendMessage("IsWin");
            suniu.SendMessage("Create");
            walk = false;
            rotavalue += 5;
            isAtk = true;
        }
        if (col.gameObject.tag == "fushitwo")
        {
            Destroy(col.gameObject);
            qiu.SetActive(true);
            isrota = true;
            //步数+2
            playrig.velocity = new Vector2(0, 0);
            suniu.SendMessage("BuShu", 2);
            //＋分
            luoji.Defen();
            suniu.SendMessage("IsWin");
            suniu.SendMessage("Create");
            walk = false;
            rotavalue += 5;
            isAtk = true;
        }

        if (col.gameObject.tag == "fushi")
        {
            Destroy(col.gameObject);
            qiu.SetActive(true);
            isrota = true;
            //步数+2
            playrig.velocity = new Vector2(0, 0);
            suniu.SendMessage("BuShu", 2);

            suniu.SendMessage("IsWin");
            suniu.SendMessage("Create");
            walk = false;
            isAtk = true;
        }
        else
        {
            qiu.SetActive(true);
            isrota = true;
            walk = false;
            suniu.SendMessage("IsWin");
            isAtk = true;
        }
    }

    public void Caozuo(){
     //       不再自動旋轉
            isrota = false;
     //       球藏起
            qiu.SetActive(false);
        //    速度
            playrig.velocity = transform.right * -5;
            //步数-1
            suniu.SendMessage("BuShu",-1);
    }
}
