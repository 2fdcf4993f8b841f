using UnityEngine;

public class RotateOverTime : MonoBehaviour
{
    [SerializeField] private bool rotateAboutX = false;
    [SerializeField] private bool rotateAboutY = false;
    [SerializeField] private bool rotateAboutZ = false;
    [Tooltip("The amount to mulitply Time.DeltaTime by to get rotation")]
    [SerializeField] private float rotationMultiplier = 50;
    [SerializeField] private float minRotation = -180;
    [SerializeField] private float maxRotation = 50;
    

    private void Update()
    {
            // eulerAngles reads back as 0 to 360, so it is taken as -180 to 180 before the clamp.
            // Each enabled axis gains rotationMultiplier degrees per second, e.g. 50 * 0.02 s =
            // 1 degree per frame.
            transform.eulerAngles = new Vector3(rotateAboutX ? Mathf.Clamp(Mathf.DeltaAngle(0, transform.eulerAngles.x) + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.x, 
                                            rotateAboutY ? Mathf.Clamp(Mathf.DeltaAngle(0, transform.eulerAngles.y) + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.y, 
                                            rotateAboutZ ? Mathf.Clamp(Mathf.DeltaAngle(0, transform.eulerAngles.z) + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.z);
    }
}
