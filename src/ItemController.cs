/*
 * Spins the child named Mesh about its up axis each frame and copies its scale from the shared
 * ItemHelper.
 */
using UnityEngine;

public class ItemController : MonoBehaviour
{
    public float rotateSpeed = 200;

    Transform mesh;
    ItemHelper itemHelper;

    void Awake()
    {
        mesh = transform.FindChild("Mesh");
    }

    void Start()
    {
        itemHelper = GameObject.Find("Game/ItemHelper").GetComponent<ItemHelper>();
    }

    void Update()
    {
        mesh.Rotate(Vector3.up, rotateSpeed * Time.deltaTime);
        mesh.localScale = itemHelper.itemScale;
    }
}
