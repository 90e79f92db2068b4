/*
 * Sways a cloud left and right of defaultVector.x with DOTween for as long as it is enabled. Each
 * turn tweens over moveSpeed seconds, then waits that long before reversing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CloudMove : MonoBehaviour {

	public RectTransform cloudRect;
	public Vector2 defaultVector;
	public float moveSpeed;
	public float moveValue;

	private float moveDuration;

	private bool isLeft;

	void OnEnable () {
		StartCoroutine("CloudObjectMove");
	}

	void OnDisable()
	{
		StopCoroutine("CloudObjectMove");
	}

	IEnumerator CloudObjectMove()
	{
		while(true)
		{
			// The flag flips before moving, so the first swing goes left.
			isLeft = !isLeft;

			if(isLeft)
			{
				cloudRect.DOAnchorPosX(defaultVector.x - moveValue, moveSpeed);
			}
			else
			{
				cloudRect.DOAnchorPosX(defaultVector.x + moveValue, moveSpeed);
			}

			yield return new WaitForSeconds(moveSpeed);
		} 

	}
}
