/*
 * Moves the hen from the Horizontal and Vertical axes at 4 units per second with no obstacle check
 * and drives its animator. Each frame it retags Cerdo as "player2" and itself as "Player", so
 * Player-tag checks match the hen.
 */
using UnityEngine;

public class gallina : MonoBehaviour
{
    public Animator animator;
    public GameObject cerdo;

    // Update is called once per frame
    void Update()
    {
        animator = GetComponent<Animator>();

        Vector3 directions = new Vector3(Input.GetAxis("Horizontal"),Input.GetAxis("Vertical"),0);

         animator.SetFloat("Horizontal",directions.x);
         animator.SetFloat("Vertical",directions.y);
         animator.SetFloat("Magnitude",directions.magnitude);

        transform.position = transform.position + directions * 4 * Time.deltaTime;
        
        //Cambiar tags
        cerdo = GameObject.Find("Cerdo");
        cerdo.tag = "player2";
        this.gameObject.tag = "Player";
    }
}
