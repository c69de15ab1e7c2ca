/*
 * Empty MonoBehaviour with no behaviour in Start or Update.
 */
using UnityEngine;

public class BtnForSwitch : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
