using UnityEngine;
using System.Collections;

public class BlinkLineEffect : MonoBehaviour
{
    /// <summary>
    /// This line's own toggle, flipped by its coroutine.
    /// </summary>
    public bool isBlink = false;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("BlinkLine");
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Alternates the sprite between transparent and opaque every 0.2 s by starting itself again
    /// each time.
    /// </summary>
    IEnumerator BlinkLine()
    {
        yield return new WaitForSeconds(.2f);
        if (isBlink == false)
        {
            isBlink = true;
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            StartCoroutine("BlinkLine");
        }
        else
        {
            isBlink = false;
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            StartCoroutine("BlinkLine");
        }
    }
}
