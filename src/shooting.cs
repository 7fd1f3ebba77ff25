/*
 * Fires bullets on a frame-count cooldown: non-player objects shoot from Gun toward Target, and
 * the player shoots along a camera viewport ray while its animator's "ShootingRifle" flag is set.
 * Each bullet is removed after one second unless the GameManager level is 10.
 */
using UnityEngine;
using System.Collections;

public class shooting : MonoBehaviour {

	public GameObject Bullet;
	public GameObject Gun;
	public GameObject Target;
	public GameObject cloneBullet;
	public float thrust;
	public Vector3 rayOrigin;
	Ray ray;
	RaycastHit hit;
	int cooldown;

	// Use this for initialization
	void Start () {
		// Counted in Update calls rather than seconds, so 25 allows at most one shot every 25
		// frames.
		cooldown = 25;
	}
	
	// Update is called once per frame
	void Update () {
		
		float rayLength = 500;

		ray=Camera.main.ViewportPointToRay(rayOrigin);
		
		Debug.DrawRay(ray.origin, ray.direction*rayLength, Color.red);
		
		if (Physics.Raycast(ray,out hit,rayLength)){
		}

		cooldown--;
		// A paused game (timeScale 0) cannot fire; cooldown keeps falling and is reset only after
		// a shot.
		if (cooldown <= 0 && Time.timeScale > 0)
		{
			shoot();
		}
	}

	public void shoot()
	{
		if (gameObject.transform.root.tag != "Player")
		{
			if (Target != null)
			{
				cloneBullet = Instantiate(Bullet, Gun.transform.position, Quaternion.identity) as GameObject;
				// Normalizing makes thrust alone set the force magnitude, whatever the target's
				// distance.
				Vector3 bulletvelocity = Target.transform.position - transform.position;
				bulletvelocity.Normalize();
				cloneBullet.GetComponent<Rigidbody>().AddForce(bulletvelocity * thrust);
				StartCoroutine(wait_for_it(cloneBullet));
				cooldown = 25;
			}
		}
		else if (gameObject.transform.root.tag == "Player" && 
		         gameObject.transform.root.GetComponent<Animator>().GetBool("ShootingRifle"))
		{
			cloneBullet = Instantiate(Bullet, Gun.transform.position, Quaternion.identity) as GameObject;
			Vector3 bulletvelocity = Target.transform.position - transform.position;
			bulletvelocity.Normalize ();
			cloneBullet.GetComponent<Rigidbody>().AddForce(ray.direction * thrust);
			StartCoroutine(wait_for_it(cloneBullet));
			cooldown = 25;
		}
	}

	IEnumerator wait_for_it(GameObject obj)
	{
		yield return new WaitForSeconds(1);
		if(GameObject.Find("GameManager").GetComponent<GameManager>().level!=10)
		{
			Destroy(obj);
		}

	}
}
