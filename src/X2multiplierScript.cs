using UnityEngine;

// Класса для обработки анимации
public class X2multiplierScript : MonoBehaviour {

    // Булевая для проверки, взял ли игрок бонус в виде x2
    public bool boosterCatched;

    // Объект бонуса x2
    public Transform shockWaveGo;
    float speedFactor = 75;
    public float rotateValue = 25f;
    public float scaleValue = 2;
    // Метод по старту
    void Start () 
	{
		
	}

	// Метод для встроенной обработки и рисования
	void Update ()
	{
		float newSpeedFactor = Time.deltaTime * speedFactor;
		// The multiplier turns 75 degrees per second around its own local up, not world up.
		transform.Rotate(Vector3.up, newSpeedFactor, Space.Self);
		if(boosterCatched)
		{
			// shockWaveGo must be assigned. The wave grows like the gem's: scaleValue rises 100
			// per second, and each frame moves 10% toward scale + scaleValue.
			scaleValue += Time.deltaTime * 100;
            shockWaveGo.localScale = Vector3.Lerp(shockWaveGo.localScale, 
				new Vector3(shockWaveGo.localScale.x + scaleValue, shockWaveGo.localScale.y + scaleValue, shockWaveGo.localScale.z + scaleValue), 0.1f);
		}
	}
}
