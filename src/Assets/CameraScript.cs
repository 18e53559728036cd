using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public GameObject target;
    public float rotateSpeed = 1000.0f;
    public float scrollSpeed = 2000.0f;
    public float dragSpeed = 200.0f;

    private float xRotateMove;
    private float yRotateMove;

    Vector3 init_pos = new Vector3(0, 1.28f, -43.77f);

    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(1)) {
            if(Input.mousePosition.x >= 360f &&Input.mousePosition.x <= 1500f&&Input.mousePosition.y >= 0f && Input.mousePosition.y <= 1000) {
                // Multiplying by Time.deltaTime makes the angle frame-rate independent, e.g. axis
                // 0.1 × 0.016 s × 1000 gives 1.6 degrees this frame.
                xRotateMove = Input.GetAxis("Mouse X") * Time.deltaTime * rotateSpeed;
                yRotateMove = Input.GetAxis("Mouse Y") * Time.deltaTime * rotateSpeed;

                Vector3 pos = target.transform.position;
                transform.RotateAround(pos, Vector3.up, xRotateMove);
                // Vertical mouse motion pitches the camera around the target, with the sign
                // flipped.
                transform.RotateAround(pos, Vector3.right, -yRotateMove);
                gameObject.transform.rotation.Set(85.0f, transform.rotation.y, transform.rotation.z, transform.rotation.w);
                // Re-aim at the target after the two orbits so it stays centred.
                transform.LookAt(target.transform.position);
            }
        }
        else
        {

            // Without the right button held, the scroll wheel moves the camera along its facing
            // direction; positive scroll moves forward, negative moves back.
            float scrollMove = Input.GetAxis("Mouse ScrollWheel");
            Vector3 vt3Move_pos;
            vt3Move_pos = transform.localRotation * Vector3.forward;
            transform.position += vt3Move_pos * Time.deltaTime * scrollMove * scrollSpeed;
        }
        
        // Releasing the right button re-aims the camera at the target once more.
        if(Input.GetMouseButtonUp(1))
        {
            transform.LookAt(target.transform.position);
        }
    }

    public void SetToDefaultPosition()
    {
        // Put the camera back at init_pos, then face the target.
        transform.position = init_pos;
        transform.LookAt(target.transform.position);
    }
}
