/*
 * Plays an endless scripted exchange between two animated combatants: both start idle, the player
 * attacks and the enemy reacts, then the enemy attacks and the player reacts. Steps for an
 * unassigned combatant are skipped.
 */
using UnityEngine;
using System.Collections;

public class WarStatus : MonoBehaviour {
	public AnimationStatus playerStatus;
	public AnimationStatus enemyStatus;

	void Start () {
		if (playerStatus) {
			playerStatus.PlayAnimation(AnimState.Idle);
		}
		if (enemyStatus) {
			enemyStatus.PlayAnimation(AnimState.Idle);
		}

		StartCoroutine(StartWar());
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator StartWar() {

		yield return new WaitForSeconds(2.0f);
		if (playerStatus) {
			playerStatus.PlayAnimation(AnimState.Attack01);
		}

		yield return new WaitForSeconds(0.5f);
		if (enemyStatus) {
			AnimState eState = AnimState.Damage;
			// Integer Random.Range excludes its upper bound, so rolls run 1 to 99 and only 91 to
			// 99 give Dead, 9 chances in 99.
			if (Random.Range(1, 100) > 90) {
				eState = AnimState.Dead;
			}
			enemyStatus.PlayAnimation(eState);
		}

		yield return new WaitForSeconds(2.0f);
		if (enemyStatus) {
			enemyStatus.PlayAnimation(AnimState.Attack01);
		}

		yield return new WaitForSeconds(0.2f);
		if (playerStatus) {
			AnimState eState = AnimState.Damage;
			if (Random.Range(1, 100) > 90) {
				eState = AnimState.Dead;
			}
			playerStatus.PlayAnimation(eState);

		}

		// Each round starts a fresh coroutine, so the round repeats every 4.7 seconds, even after
		// a Dead animation.
		StartCoroutine(StartWar());
	}
}
