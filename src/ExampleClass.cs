using UnityEngine;

public class ExampleClass : MonoBehaviour
{
    public Matrix4x4 originalProjection;
    public Camera camera;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Starts from the saved matrix each frame, so the wobble swings around it and never adds
        // up.
        Matrix4x4 m = originalProjection;
        m.m01 += Mathf.Sin(Time.time * 1.2f) * 0.1f;
        m.m10 += Mathf.Sin(Time.time * 1.5f) * 0.1f;
        camera.projectionMatrix = m;
    }
}
