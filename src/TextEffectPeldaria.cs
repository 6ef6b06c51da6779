/*
 * Animates a UI Text as a rolling readout after a fixed "MA " prefix. Each frame the character at
 * _charPos steps up through character codes until it reaches its random target, a digit or a
 * space, then the next position gets a new target; a cursor follows. Past maxNumChar the animation
 * pauses one or two seconds, then walks back writing spaces down to a random position of 3 or 4
 * and starts forward again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TextEffectPeldaria : MonoBehaviour
{
    Text _text;

    int _counter;
    int _offset;
    int _charPos;
    int _currentCharCode;
    bool _isBack;
    int _minNumChar;
    bool restart;

    int minNumScroll = 10;
    int maxNumScroll = 30;
    int maxNumChar = 11;
    string cursor = "_";
    int timer = 2;
    // Use this for initialization
    void Awake()
    {
        _text = gameObject.GetComponent<Text>();
        _text.text = "MA ";
        _currentCharCode = GetCharCode();
        _offset = Random.Range(minNumScroll, maxNumScroll);
        _counter = 0;
        _charPos = 3;
        _isBack = false;
    }

    void OnEnable()
    {
        _text.text = "MA ";
        _charPos = 3;
        restart = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!restart)
        {
            // Example: target 53 with offset 12 shows code 41 first and reaches 53 twelve frames
            // later.
            char character = (char)(_currentCharCode - _offset + _counter);
            _text.text = _text.text.Substring(0, _charPos) + character + cursor;

            if (character == _currentCharCode)
            {
                _counter = 0;
                if (_isBack)
                {
                    if (--_charPos <= _minNumChar)
                    {
                        _isBack = false;
                    }
                }
                else
                {
                    if (++_charPos > maxNumChar)
                    {
                        timer = Random.Range(1, 3);
                        StartCoroutine(WaitForRestart(timer));
                    }
                }
                _currentCharCode = GetCharCode();
                _offset = Random.Range(minNumScroll, maxNumScroll);
            }
            else
            {
                _counter++;
            }
        }
    }

    IEnumerator WaitForRestart(float waitTime)
    {
        restart = true;
        yield return new WaitForSeconds(waitTime);
        _isBack = true;
        _minNumChar = Random.Range(3, maxNumChar / 2);
        restart = false;
    }

    int GetCharCode()
    {
        int code = Random.Range(0, 4);
        // && binds tighter than ||: going back always yields a space, while going forward gives a
        // space one time in four and never twice in a row.
        if (_isBack || code == 0 && _currentCharCode != 32)
        {
            return 32;
        }
        else
        {
            do
            {
                code = Random.Range(48, 58);
            } while (code == _currentCharCode);
            return code;
        }
    }
}
