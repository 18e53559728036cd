/*
 * Every frame, copies the main camera's rotation onto this object, so it turns along with the
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using MySql.Data;
using MySql.Data.MySqlClient;

public class TextScript : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // 텍스트가 카메라에 항상 보인다
        transform.rotation = Camera.main.transform.rotation;
    }
    
}
