/*
 * Moves the player along z from W/S input within 0 to 60, faces it forward or back, and shows the
 * gun or bomb objects once their flags are set. Q and E set those flags directly. Entering a
 * trigger named after a van stores that van number on the scene's AiController and asks it to
 * react. DialogController clears canMove during conversations.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public float movementSpeed;
    private int playerX;
    private int playerY;
    public Transform player;
    public GameObject Gun;
    public GameObject Bomb;
    public bool hasGun;
    public bool hasBomb;
    public GameObject[] items;
    public int currentVan;
    public bool canMove = true;
    [SerializeField]
    private Animator m_anim;


    void Awake()
    {
 
    }
 
    void FixedUpdate ()
    {
		if(canMove){
        //Keyboard inputs:
	        if( Input.GetKey( KeyCode.W ) || Input.GetKey( KeyCode.S ) )
	        {
	            m_anim.SetBool("Moving", true);
	            // This runs in FixedUpdate, where Unity reports the fixed step as Time.deltaTime,
	            // so speed is in units per second.
	            transform.Translate(playerX, playerY, movementSpeed * Time.deltaTime);
				// If player is moving too forward
				if(transform.position.z > 60)
					transform.position = new Vector3(transform.position.x, transform.position.y, 60);
				// If player is moving too backwards
				if(transform.position.z < 0)
					transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	        } else {
	        	m_anim.SetBool("Moving", false);
	        }
			if( Input.GetKey( KeyCode.S) )
			{	
				player.eulerAngles = new Vector3(0, 180, 0);
			}
			if( Input.GetKey( KeyCode.W ) )
			{
				player.eulerAngles = new Vector3(0, 0, 0);
			}
		}

		// Re-checked every physics step. The flags are only ever set true here, so shown items
		// stay shown.
		for(int i = 0; i < items.Length; i++)
		{
			if(items[i].tag == "Gun" && hasGun)
			{
				ActiveGun();
			}
			if(items[i].tag == "Bomb" && hasBomb)
			{
				ActiveBomb();
			}
		}
		if(Input.GetKey(KeyCode.Q))
		{
			hasGun = true;
		}
		if(Input.GetKey(KeyCode.E))
		{
			hasBomb = true;
		}
    }
    void ActiveGun()
    {
        Gun.SetActive(true);
    }
    void ActiveBomb()
    {
        Bomb.SetActive(true);
    }
    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.name == "metro_1")
        {
            currentVan = 1;
            SetCurrentVan();
            UpdateCurrentVan();
        }
        if(col.gameObject.name == "metro_2")
        {
            currentVan = 2;
            SetCurrentVan();
            UpdateCurrentVan();
        }
    }
    void UpdateCurrentVan()
    {
        // SetCurrentVan has just written currentVan to the AiController it found, so this check
        // matches when the lookup returns that same object.
        if(GameObject.FindObjectOfType<AiController>().vanID == currentVan)
        {
            GameObject.FindObjectOfType<AiController>().AIDoSuspect();
        }
    }
    void SetCurrentVan()
    {
        GameObject.FindObjectOfType<AiController>().vanID = currentVan;
    }
}
