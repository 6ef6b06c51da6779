using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Anim UI text.
/// Anime le texte,
/// </summary>

public class AnimatUiText : MonoBehaviour {

    public bool isNumberToAnimate;
    public bool isTextToAnimate;

    public bool isHorizontal;
    public bool isVertical;


    public int maxNumber = 50000;
    public int minNumber = 1000;

    Text textToAnimate;

    int numberToPrint;
    int randomNumber;

    float speed;

    bool isWaiting = true;

    // Use this for initialization
    void Start () {

        // Starting the coroutine before fetching the Text is fine because its first wait is 2
        // seconds.
        StartCoroutine(NewNumberValue(2f));
        textToAnimate = GetComponent<Text>();

        if (!isTextToAnimate) {
            randomNumber = Random.Range(minNumber, maxNumber);
        }
    }
	
	// Update is called once per frame
	void Update () {
        speed = Time.deltaTime * 2f;

        if (isNumberToAnimate)
        {    
            // Each frame covers 2*deltaTime of the gap, and then the result is floored. When
            // rising, a step under 1 floors back, so the value settles below the target once the
            // gap is under 1/speed (about 30 at 60 fps).
            numberToPrint = Mathf.FloorToInt(Mathf.Lerp(numberToPrint, randomNumber, speed));
            textToAnimate.text = numberToPrint.ToString();
        }
    }

    /// <summary>
    /// Re-schedules itself forever. The integer Random.Range excludes its max, so the next wait is
    /// 2 to 9 seconds and targets never reach maxNumber.
    /// </summary>
    IEnumerator NewNumberValue(float waitTime)
    {
        // value to wait
        yield return new WaitForSeconds(waitTime);
        // set random number
        randomNumber = Random.Range(minNumber, maxNumber);
        // value to wait before new random number
        StartCoroutine(NewNumberValue(Random.Range(2, 10)));
    }
}
