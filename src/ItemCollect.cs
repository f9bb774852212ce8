using UnityEngine;

public class ItemCollect : MonoBehaviour
{
    private float tValue = 0;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
