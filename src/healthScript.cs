/*
 * Applies trigger-contact damage to player, helicopter and enemy objects, choosing behaviour by
 * the tags of both colliders. Player and Helicopter lose value from a UI slider, while Player3 and
 * enemies shrink the y scale of barHealth. Once that scale drops below zero, the object disables
 * its attack, plays its death animation and starts a timed coroutine. Enemy hand kills raise a
 * count shared by every instance, which can open a level gate.
 */
using UnityEngine;
using System.Collections;

public class healthScript : MonoBehaviour
{
    AudioSource AS;
    public AudioClip[] clip;
    public GameObject barHealth;
    /// <summary>
    /// Static, so every instance shares it; each Start resets it to 0, so it counts kills since the
    /// latest instance started.
    /// </summary>
    static int kill = 0;
    public GameObject GM;
    public GameObject main_gate_endpoint;
    public UnityEngine.UI.Slider slide;

    // Use this for initialization
    void Start()
    {
        AS = GetComponent<AudioSource>();
        // Found by exact name; the object must carry GameManager, and GeneratePrisonerRS for the
        // kill check.
        GM = GameObject.Find("GameManager");
        kill = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void PlayRandomSound()
    {

        // Skips when a clip is still playing, so rapid hits don't cut a sound off.
        if (!AS.isPlaying)
        {
            // Random.Range with ints excludes the upper bound, so index is 0, 1 or 2 and clip
            // needs at least three entries.
            int index = UnityEngine.Random.Range(0, 3);
            AS.clip = clip[index];
            AS.Play();
        }
    }



    void OnTriggerEnter(Collider obj)
    {

        print(obj.transform.root.name);

        if (obj.tag == "EnemyHand" || obj.tag == "Bullet")
        {
            if (gameObject.tag == "Player"|| gameObject.name == "Helicopter")
            {
                // Players lose 0.01 per hit and the helicopter 0.005, so from 1 that is 100 or 200
                // hits. Slider clamps value to its minimum, so with a minimum of 0 the exact test
                // below is reached.
                if (gameObject.name != "Helicopter")
                {
                    slide.value -= 0.01f;
                }
                else {

                    slide.value -= 0.005f;

                }
                if (slide.value == 0f)
                {
                    GM.GetComponent<GameManager>().LevelFailed();
                }
            }
        }
        // Player3 loses 0.001 of bar height per enemy-hand contact; below zero it dies and
        // wait_for_die fails the level 5 s later.
        if (obj.tag == "EnemyHand" && gameObject.tag == "Player3")
        {
            gameObject.GetComponent<Animator>().SetBool("isHitting", true);
            if (barHealth.transform.localScale.y > 0)
            {
                if (gameObject.tag == "Player3")
                    GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.001f, 0);
                else
                    GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.099f, 0);
            }
            if (barHealth.transform.localScale.y < 0)
            {
                gameObject.GetComponent<Attack>().enabled = false;
                gameObject.GetComponent<Animator>().SetBool("isPunching", false);
                gameObject.GetComponent<Animator>().SetBool("isDead", true);
                // Coroutines keep running on a disabled script, so wait_for_die still completes.
                gameObject.GetComponent<healthScript>().enabled = false;
                Destroy(barHealth);

                StartCoroutine("wait_for_die");
            }
        }
        if (obj.tag == "hand")
        {
            // Passes for any tag other than Player3, police and Enemy included.
            if (gameObject.tag == "police" || gameObject.tag == "Enemy" || gameObject.tag != "Player3")
            {
                // Only hands whose root object is Player3 or Player deal damage.
                if (obj.transform.root.tag == "Player3" || obj.transform.root.tag == "Player")
                {
                    gameObject.GetComponent<Animator>().SetBool("isHitting", true);
                    StartCoroutine("wait_for_hit");
                    print("Bar Health = " + GetComponent<healthScript>().barHealth.transform.localScale.y);
                    PlayRandomSound();
                    // Damage comes in two steps, a mode-specific one and then the shared one
                    // below, each only while height is above 0. For a non-Player3 target that is
                    // 0.099 + 0.05 in mode 1, 0.059 + 0.05 in mode 2 and 0.01 + 0.05 in mode 3;
                    // from 1, mode 3 takes about 17 hits.
                    if (PlayerPrefs.GetInt("Modes") == 1)
                    {
                        if (barHealth.transform.localScale.y > 0)
                        {
                            if (gameObject.tag == "Player3")
                                GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.01f, 0);
                            else
                                GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.099f, 0);
                        }
                    }
                    else if (PlayerPrefs.GetInt("Modes") == 2)
                    {
                        if (barHealth.transform.localScale.y > 0)
                        {
                            if (gameObject.tag == "Player3")
                                GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.09f, 0);
                            else
                                GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.059f, 0);
                        }
                    }
                    else if (PlayerPrefs.GetInt("Modes") == 3)
                    {
                        if (barHealth.transform.localScale.y > 0)
                        {
                            if (gameObject.tag == "Player3")
                                GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.09f, 0);
                            else
                                GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.01f, 0);
                        }

                    }

                    if (barHealth.transform.localScale.y > 0)
                    {
                        if (gameObject.tag == "Player3")
                            GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.09f, 0);
                        else
                            GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.05f, 0);
                    }
                    if (barHealth.transform.localScale.y < 0)
                    {
                        gameObject.GetComponent<Attack>().enabled = false;
                        gameObject.GetComponent<Animator>().SetBool("isPunching", false);
                        gameObject.GetComponent<Animator>().SetBool("isIdle", false);
                        gameObject.GetComponent<Animator>().SetBool("isJogging", false);
                        gameObject.GetComponent<Animator>().SetBool("isDead", true);
                        gameObject.GetComponent<healthScript>().enabled = false;

                        StartCoroutine("wait_for_it");
                        // Only hand kills count here, since bullet deaths below don't raise kill.
                        // In level 2 the second such kill activates main_gate_endpoint, and
                        // reaching no_enemies only prints.
                        kill++;
                        if (GM.GetComponent<GameManager>().level == 2 && kill == 2)
                        {
                            main_gate_endpoint.SetActive(true);
                        }
                        if (GM.GetComponent<GeneratePrisonerRS>().no_enemies <= kill)
                        {
                            print("i Killed all of them");

                        }
                        Destroy(barHealth);
                    }
                }

            }
        }
        // Each bullet takes 0.09 from police, GunMan or Enemy, so a height of 1 falls below zero
        // on the 12th bullet.
        if (obj.tag == "Bullet")
        {
            if (gameObject.tag == "police" || gameObject.tag == "GunMan" || gameObject.tag == "Enemy")
            {
                print("bullet just hit me");
                if (barHealth.transform.localScale.y > 0)
                {
                    GetComponent<healthScript>().barHealth.transform.localScale += new Vector3(0, -0.09f, 0);
                }
                if (barHealth.transform.localScale.y < 0)
                {
                    gameObject.GetComponent<Attack>().enabled = false;
                    // GunMan only gets the isDead flag; other tags also clear their movement
                    // flags.
                    if (gameObject.tag != "GunMan")
                    {
                        gameObject.GetComponent<Animator>().SetBool("isPunching", false);
                        gameObject.GetComponent<Animator>().SetBool("isIdle", false);
                        gameObject.GetComponent<Animator>().SetBool("isJogging", false);
                    }
                    gameObject.GetComponent<Animator>().SetBool("isDead", true);

                    try
                    {
                        gameObject.GetComponent<Attack>().enabled = false;
                    }
                    catch (System.Exception) { }

                    StartCoroutine("wait_for_it");




                    Destroy(barHealth);




                }

            }
        }
    }
    /// <summary>
    /// Clears the flag set on entry, so Player3's hit animation lasts only while the enemy hand
    /// overlaps.
    /// </summary>
    void OnTriggerExit(Collider obj)
    {
        if (obj.tag == "EnemyHand" && gameObject.tag == "Player3")
        {
            gameObject.GetComponent<Animator>().SetBool("isHitting", false);
        }
    }
    /// <summary>
    /// Ends an enemy's hit animation one second after a hand hit.
    /// </summary>
    IEnumerator wait_for_hit()
    {

        yield return new WaitForSeconds(1f);

        gameObject.GetComponent<Animator>().SetBool("isHitting", false);

    }
    IEnumerator wait_for_die()
    {

        yield return new WaitForSeconds(5);
        GM.GetComponent<GameManager>().LevelFailed();
    }
    /// <summary>
    /// Four seconds after death the object is destroyed and the stored Kill count rises by one; the
    /// increment still runs because Destroy takes effect at the end of the frame.
    /// </summary>
    IEnumerator wait_for_it()
    {

        yield return new WaitForSeconds(4);

        Destroy(gameObject);
        PlayerPrefs.SetInt("Kill", PlayerPrefs.GetInt("Kill") + 1);

    }




}
