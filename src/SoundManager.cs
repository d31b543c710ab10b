/*
 * Central sound-effect player that other components find by name and call with a numeric sound id.
 * Start overwrites the 35 slots with the AudioSource components on the same GameObject, taken in
 * the order they are attached. PlaySound(n) then plays slot n for n in 0–34, and calls from
 * elsewhere in this code use 0 for shop talk and 22 and 23 for purchases. Reordering, adding or
 * removing AudioSource components on the object changes which sound each id plays.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource se00;
    public AudioSource se01;
    public AudioSource se02;
    public AudioSource se03;
    public AudioSource se04;
    public AudioSource se05;
    public AudioSource se06;
    public AudioSource se07;
    public AudioSource se08;
    public AudioSource se09;
    public AudioSource se10;
    public AudioSource se11;
    public AudioSource se12;
    public AudioSource se13;
    public AudioSource se14;
    public AudioSource se15;
    public AudioSource se16;
    public AudioSource se17;
    public AudioSource se18;
    public AudioSource se19;
    public AudioSource se20;
    public AudioSource se21;
    public AudioSource se22;
    public AudioSource se23;
    public AudioSource se24;
    public AudioSource se25;
    public AudioSource se26;
    public AudioSource se27;
    public AudioSource se28;
    public AudioSource se29;
    public AudioSource se30;
    public AudioSource se31;
    public AudioSource se32;
    public AudioSource se33;
    public AudioSource se34;
    public int cnt;
    public float seVol;
    // Start is called before the first frame update
    void Start()
    {

        // The object needs at least 35 AudioSource components. With fewer, the first missing index
        // throws, and every later slot is left unassigned.
        var seauds = GetComponents<AudioSource>();
        se00 = seauds[0];
        se01 = seauds[1];
        se02 = seauds[2];
        se03 = seauds[3];
        se04 = seauds[4];
        se05 = seauds[5];
        se06 = seauds[6];
        se07 = seauds[7];
        se08 = seauds[8];
        se09 = seauds[9];
        se10 = seauds[10];
        se11 = seauds[11];
        se12 = seauds[12];
        se13 = seauds[13];
        se14 = seauds[14];
        se15 = seauds[15];
        se16 = seauds[16];
        se17 = seauds[17];
        se18 = seauds[18];
        se19 = seauds[19];
        se20 = seauds[20];
        se21 = seauds[21];
        se22 = seauds[22];
        se23 = seauds[23];
        se24 = seauds[24];
        se25 = seauds[25];
        se26 = seauds[26];
        se27 = seauds[27];
        se28 = seauds[28];
        se29 = seauds[29];
        se30 = seauds[30];
        se31 = seauds[31];
        se32 = seauds[32];
        se33 = seauds[33];
        se34 = seauds[34];
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// AudioSource.Play restarts a source that is already playing, so repeating the same id quickly
    /// cuts off the previous playback. Different ids play over each other.
    /// </summary>
    public void PlaySound(int n)
    {
        switch (n)
        {
            //未分類
            case 0:
                se00.Play();
                break;
            case 1:
                se01.Play();
                break;
            case 2:
                se02.Play();
                break;
            case 3:
                se03.Play();
                break;
            case 4:
                se04.Play();
                break;
            case 5:
                se05.Play();
                break;
            case 6:
                se06.Play();
                break;
            case 7:
                se07.Play();
                break;
            case 8:
                se08.Play();
                break;
            case 9:
                se09.Play();
                break;
            case 10:
                se10.Play();
                break;
            case 11:
                se11.Play();
                break;
            case 12:
                se12.Play();
                break;
            case 13:
                se13.Play();
                break;
            case 14:
                se14.Play();
                break;
            case 15:
                se15.Play();
                break;
            case 16:
                se16.Play();
                break;
            case 17:
                se17.Play();
                break;
            case 18:
                se18.Play();
                break;
            //未分類
            case 19:
                se19.Play();
                break;
            case 20:
                se20.Play();
                break;
            case 21:
                se21.Play();
                break;
            case 22:
                se22.Play();
                break;
            case 23:
                se23.Play();
                break;
            case 24:
                se24.Play();
                break;
            case 25:
                se25.Play();
                break;
            case 26:
                se26.Play();
                break;
            case 27:
                se27.Play();
                break;
            case 28:
                se28.Play();
                break;
            //未分類
            case 29:
                se29.Play();
                break;
            case 30:
                se30.Play();
                break;
            case 31:
                se31.Play();
                break;
            case 32:
                se32.Play();
                break;
            case 33:
                se33.Play();
                break;
            case 34:
                se34.Play();
                break;


            // Ids outside 0–34, negative ones included, are silently ignored.
            default:
                break;
        }
    }
}
