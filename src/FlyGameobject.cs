using UnityEngine;

public class FlyGameobject : MonoBehaviour
{
    public Vector3 vStartPos;
    public Vector3 vDestinationPos;
    public float fTime;

    public bool bStartFlying;

    float fAccumTime;

    // 자기 자신의 객체를 목적지까지 횡단 이동하기 위한 변수
    public Transform TransfomCamera;
	// Use this for initialization
	void Start ()
    {
                


    }

    void Awake()
    {
        bStartFlying = false;
        fAccumTime = 0f;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (bStartFlying)
        {
            // Moves at (destination minus start) divided by fTime per second, in TransfomCamera's
            // space. With dx = 10 and fTime = 2, that is 5 units/s. Only the difference is used,
            // not vStartPos itself.
            gameObject.transform.Translate(Time.deltaTime * (vDestinationPos.x - vStartPos.x) / fTime,
                Time.deltaTime * (vDestinationPos.y - vStartPos.y) / fTime,
                Time.deltaTime * (vDestinationPos.z - vStartPos.z) / fTime, TransfomCamera);

            fAccumTime += Time.deltaTime;
        }

        // This check runs even before Fly. With fTime of zero or less, the object is destroyed on
        // its first Update.
        if(fAccumTime >= fTime)
        {
            bStartFlying = false;
            Destroy(this.gameObject);
        }
    }

    //이 객체를 아이템 상자에 전달
    public void Fly()
    {
        bStartFlying = true;
    }
}
