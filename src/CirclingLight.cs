/*
 * Moves the object clockwise around a rectangle by rerunning a coroutine every 0.01 seconds, 0.5
 * units per step. It pauses one second near the top-left corner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CirclingLight : MonoBehaviour {


    float movespeed = 0.5f;
    float leftX = -7f;
    float ritghtX = 9f;
    float topY = 6f;
    float botY = -3f;


    void Start()
    {
        StartCoroutine("CircleLight");
    }

    

    void Update()
    {
     


    }

    IEnumerator CircleLight()
    {
        yield return new WaitForSeconds(.01f);


        Vector3 newPosition = transform.position;

        // For example, at (9, 6) the top-edge test holds, so x becomes 9.5; the next step fails it
        // and takes the right edge down instead.
        if (newPosition.x >= leftX - movespeed && newPosition.x <= ritghtX && newPosition.y >= topY - movespeed && newPosition.y <= topY + movespeed)
        {
            newPosition.x += movespeed;
        }
        else if (newPosition.x >= ritghtX && newPosition.y <= topY && newPosition.y >= botY)
        {
            newPosition.y -= movespeed;
        }
        else if (newPosition.x <= ritghtX + movespeed && newPosition.x >= leftX && newPosition.y >= botY - movespeed && newPosition.y <= botY)
        {
            newPosition.x -= movespeed;
        }
        else
        {
            newPosition.y += movespeed;
        }

        // The pause tests the new position before it is applied, so the move lands after the one
        // second wait.
        if (newPosition.x >= leftX - movespeed && newPosition.x <= leftX && newPosition.y >= topY - movespeed && newPosition.y <= topY )
        {
            yield return new WaitForSeconds(1f);
        }
        transform.position = newPosition;

        StartCoroutine("CircleLight");
    
    }

}
