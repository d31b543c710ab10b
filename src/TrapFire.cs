/*
 * Spawns the trapFire effect prefab just below the object every 120 active frames. It plays sound
 * 30 through SoundManager when PlayerMiko is within 8 units horizontally. Start loads the prefab
 * and finds the stage, sound and player objects once. Each frame reads pause and time-stop state
 * from StageManager.
 */
using UnityEngine;

public class TrapFire : MonoBehaviour
{
    GameObject trap;
    public int cnt;
    public bool pause;
    public int timeStop;
    GameObject stageManager;
    GameObject soundManager;
    public float playerX;
    public float playerY;
    GameObject miko;
    public bool near;

    void Start()
    {
        trap = (GameObject) Resources.Load("Prefabs/Effects/trapFire");
        stageManager = GameObject.Find("StageManager");
        soundManager = GameObject.Find("SoundManager");
        miko = GameObject.Find("PlayerMiko");
    }

    void Update()
    {
        pause = stageManager.GetComponent<StageManager>().pause;
        timeStop = stageManager.GetComponent<StageManager>().timeStop;

        // The counter also freezes while paused or time is stopped, so the spawn rhythm resumes
        // where it left off.
        if (pause || timeStop > 0) {
            return;
        }

        CheckDistance();

        // Fires whenever cnt is 0, which includes the first active frame if cnt starts at 0.
        if (cnt == 0) {
            Instantiate(trap, transform.position + new Vector3(0, -0.5f, 0), Quaternion.identity);
            if (near) {
                PlaySe(30);
            }
        }

        cnt++;
        if (cnt == 120) {
            cnt = 0;
        }
    }

    void CheckDistance() {
        playerX = miko.transform.position.x;
        playerY = miko.transform.position.y;

        // Only horizontal distance counts; the player's height is read but not compared.
        float distX = transform.position.x - playerX;

        if (distX > 8f || distX < -8){
            near = false;
            return;
        }

        near = true;
    }

    void PlaySe(int x) {
        soundManager.GetComponent<SoundManager>().PlaySound(x);
    }
}
