/*
 * Once a player number is assigned, sets jumpSpeed to 10 on every object tagged Player on the
 * first frame any are found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperJump : MonoBehaviour
{
	GameObject[] players;

    bool once;
	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (ServerManager.main.playerNum != 0)
        {
           

            players = GameObject.FindGameObjectsWithTag("Player");
            // Players that appear after that pass keep their own jumpSpeed. If none are found yet,
            // once stays false and the search repeats next frame.
            if (!once)
            {
                for (int i = 0; i < players.Length; i++)
                {
                    Debug.Log(players[i]);
                    players[i].GetComponent<FirstPersonController>().jumpSpeed = 10.0f;
                    once = true;
                }
            }





        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");


    }

}
