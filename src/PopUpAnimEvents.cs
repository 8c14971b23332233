/*
 * Unity component with a single private method, OnHid, whose body is empty.
 */
using UnityEngine;

public class PopUpAnimEvents : MonoBehaviour
{
    private void OnHid()
    {        
    }
}
