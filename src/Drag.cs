/*
 * Lets the mouse drag an object along screen X while the left button is held, keeping its screen Y
 * and depth fixed, and tints its material on hover.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class Drag : MonoBehaviour
{
    public Color mouseOverColor = Color.green;

    void Start()
    {
    }

    void OnMouseEnter()
    {
        renderer.material.color = mouseOverColor;
    }

    void OnMouseExit()
    {
    }

    IEnumerator OnMouseDown()
    {
        // Store z depth and offset
        Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
        // The offset keeps the point where the cursor grabbed the object, so the object moves with
        // the cursor without snapping its centre to it.
        Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, screenSpace.y, screenSpace.z));
        
        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, screenSpace.y, screenSpace.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            transform.position = curPosition;
            yield return null;
        }
    }
}
