/*
 * Sets this object's position each LateUpdate to the target's position plus offset on each enabled
 * axis, leaves the other axes alone, and can turn it to face the target.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour {

    public Transform target;
    public Vector3 offset;
    public bool followX, followY, followZ;
    public bool lookAt;

    void Start () {
    
    }

    void LateUpdate () {

        if(!target){ return;}

        Vector3 tempPos = transform.position;
        if(followX){ tempPos.x = target.position.x + offset.x;}
        if(followY){ tempPos.y = target.position.y + offset.y;}
        if(followZ){ tempPos.z = target.position.z + offset.z;}
        transform.position = tempPos;
        if(lookAt){transform.LookAt(target);}
    
    }
}
