/*
 * Keeps this object at a fixed offset from a target, captured at Start.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
	public GameObject goFollowTarget;

	private Vector3 vDifference;

	private void Start()
	{
		this.vDifference = base.transform.position - this.goFollowTarget.transform.position;
	}

	private void Update()
	{
		base.transform.position = this.vDifference + this.goFollowTarget.transform.position;
	}
}
