/*
 * Caches the Animator and the state read from PCStatus.CurrentPCStatus at Start. SetPCStatus
 * compares a requested AnimState with that cached value, singling out the changes between Waiting
 * and Dead.
 */
using UnityEngine;

public class SBMechanimAnimation : MonoBehaviour
{
    Animator animator;
    AnimState pcStatus;

    void Start()
    {
        animator = GetComponent<Animator>();
        pcStatus = GetComponent<PCStatus>().CurrentPCStatus;


    }
    void Update()
    {

    }

    public void SetPCStatus(AnimState status)
    {
        if (status != pcStatus)
        {
            if (status == AnimState.Dead && pcStatus == AnimState.Waiting)
            {

            }
            else if (status == AnimState.Waiting && pcStatus == AnimState.Dead)
            {

            }
        }
    }
}
