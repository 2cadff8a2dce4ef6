/*
 * Moves a remote player's avatar from network snapshots. SetData stores the target pose, weapon
 * and fire flag, restarts interpolation from the current transform, and classifies the movement
 * direction. Each frame, Moving lerps toward the target, plays the matching animation and swaps
 * the weapon when its ID changes. Fire is cleared 0.3 seconds after each firing snapshot.
 */
using UnityEngine;
using System.Collections;

public class MultiPlayerController : MonoBehaviour {
	[HideInInspector]
	public string PlayerID;
	public Vector3 pos;
	public Vector3 rot;
	public float speed = 3;
	public GameObject ragdoll;
	public Animator anim;
	private bool triger = true;
	private Vector3 latestCorrectPos;
	private Quaternion latestCorrectRot;
	
	private Vector3 onUpdatePos;    
	private Quaternion onUpdateRot;
	private float fraction;
	private Rigidbody rb;
	private float moveAngle;
	private int state;
	private WeaponController WC;
	private int weaponID;
	private int currWeaponID;

	public bool isFire = false;
	public GameObject[] flame;
	public bool isDead;
	public TextMesh Nick;

	// Use this for initialization
	void Start () {
		WC = GetComponent<WeaponController> ();
		rb = GetComponent<Rigidbody>();
		
		anim.Play("IDLE");
		Nick.text = PlayerID;
		
	}

	
	
	public void SetData(Vector3 pos, Vector3 rot,int weaponID,bool isFire){
		if(WC){
			WC.SetFire (isFire);
		}
		
		if(isFire){
			// The coroutine is started by name, and each firing snapshot starts another one.
			StartCoroutine("CloseYourFire");
		}
		
		this.weaponID = weaponID;
		isDead = false;

				onUpdatePos = pos;
				onUpdateRot = Quaternion.Euler (rot);
			
		
		// Interpolation restarts from wherever the avatar is now, so a snapshot arriving mid-move
		// continues from there without a jump.
		latestCorrectPos = transform.position;
		latestCorrectRot = transform.rotation;
		fraction = 0;
		
		moveAngle = Vector3.Angle (onUpdatePos - latestCorrectPos, transform.forward);
		
		// Each check tests a 45 degree cone and later matches override earlier ones. If no cone
		// matches, state keeps its previous value. Example: movement straight along the right
		// vector gives an angle of 0 to right, so state is 2.
		if (Vector3.Angle (onUpdatePos - latestCorrectPos, transform.forward) < 45) {
			state = 0;
		}
		if (Vector3.Angle (onUpdatePos - latestCorrectPos, -transform.forward) < 45) {
			state = 1;
		}
		if (Vector3.Angle (onUpdatePos - latestCorrectPos, transform.right) < 45) {
			state = 2;
		}
		if (Vector3.Angle (onUpdatePos - latestCorrectPos, -transform.right) < 45) {
			state = 3;
		}
	}
	
	IEnumerator CloseYourFire (){
		yield return new WaitForSeconds (0.3f);
		WC.SetFire (false);
	}
	
	// Update is called once per frame
	void Update () {
		

			if (!isDead) {
				Moving ();
			}
		
	}
	IEnumerator Death(){
		anim.Play ("Die_on_belt");
		yield return new WaitForSeconds (3.16f);
	}
	void Moving(){
		
		
		
		if (fraction < 1) {
			// With speed 3, the fraction reaches 1 after about a third of a second. Lerp clamps
			// values above 1.
			fraction += Time.deltaTime * speed;
		}
		
		transform.position = Vector3.Lerp(latestCorrectPos,  onUpdatePos, fraction);
		transform.rotation = Quaternion.Lerp(latestCorrectRot, onUpdateRot, fraction);
		
		if (transform.position == onUpdatePos) {
			anim.Play("Combat_Mode_Standing");
			
		}
		else{
			switch(state){
			case 0:
				anim.Play("Run");
				break;
			case 1:
				anim.Play("Run back");
				break;
			case 2:
				anim.Play("Moving_right");
				break;
				
			case 3:
				anim.Play("Moving_left");
				break;
				
			}
			
		}
		
		// currWeaponID starts at 0, so any other first weapon ID triggers a change once.
		if (currWeaponID != weaponID) {
			currWeaponID = weaponID;
			WC.ChangeWeaponTo (currWeaponID);
		}
		
	}
	
	public void Destroyer(){
		Destroy (gameObject);
	}
}
