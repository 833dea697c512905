using UnityEngine;

public class s_cameraRotate : MonoBehaviour
{
    //Script for the 3D intro, camera rotates to gyroscope

    public GameObject rotateObject;
    public float limitAmount;

    public float maxRotationX;
    public float maxRotationY;
    public float maxRotationZ;


    // Start is called before the first frame update
    void Start()
    {
        // The gyroscope must be enabled before rotationRateUnbiased returns data.
        Input.gyro.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        float mxx = Input.gyro.rotationRateUnbiased.x;
        float myy = Input.gyro.rotationRateUnbiased.y;
        float mzz = Input.gyro.rotationRateUnbiased.z;

        // Rotation is applied as a rate every frame without deltaTime, so turning speed follows
        // frame rate; the max rotation fields are not used here.
        rotateObject.transform.Rotate((mxx * limitAmount), (myy * limitAmount), (mzz * limitAmount));

    }
}
