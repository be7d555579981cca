/*
 * Draws a jagged lightning strip through the points array using immediate-mode GL quads. Generate
 * rebuilds the strip, a list of vertex pairs, on Start and every 0.05 seconds from Update.
 * OnRenderObject then draws those pairs with the assigned material or a shared fallback material.
 * ExecuteInEditMode makes the strip run and draw in the editor as well.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class Lightning : MonoBehaviour
{
    public Material material;
    public int lineCount = 5;
    public float radius = 3f;

    /// <summary>
    /// Start and end widths. Generate interpolates between them along the bolt, then multiplies the
    /// result by lineScale.
    /// </summary>
    public TwoValues lineWidth = new TwoValues(1f, 1f);
    public float lineScale = 1f;
    public Vector3[] points; 

    private List<Vector3>[] segments;
    private  List<Vector3> strip;
    private  float time;
    private static Material lineMaterial;

    void Start()
    {
        strip = new List<Vector3>();

        segments = new List<Vector3>[points.Length - 1];
        for (int i = 0; i < segments.Length; i++)
        {
            segments[i] = new List<Vector3>();
            for (int j = 0; j < lineCount + 1; j++)
            {
                segments[i].Add(Vector3.zero);
            }
        }

        Generate();
    }

    void Update()
    {
        time -= Time.deltaTime;
        if (time < 0)
        {
            // Resetting to 0.05 seconds gives about 20 new random shapes per second.
            time = 0.05f;
            Generate();
        }
    }

    public void Generate()
    {
        Vector3 toCamera = Camera.main.transform.up;

        strip.Clear();

        float width = 0f;
        // Step makes tFactor run from 0 to 1 across the strip. Example: with 3 points and
        // lineCount 5, step is 0.1, and after 10 samples tFactor is 1 for the final endpoint.
        float step = 1f / (((points.Length - 1)) * lineCount);
        float tFactor = 0;
        for (int i = 0; i < points.Length - 1; i++)
        {
            Vector3 start = points[i];
            // j stops at lineCount - 1, so each segment's end is emitted as the next segment's
            // start or as the final endpoint.
            Vector3 dir = (points[i+1] - start) / lineCount;

            for (int j = 0; j < lineCount; j++)
            {
                width = Mathf.Lerp(lineWidth.first, lineWidth.second, tFactor) * lineScale;
                tFactor += step;

                Vector3 pos = start + dir * j;
                // Positions at j == 0 are exact control points, so the bolt always passes through
                // every point; only the points between them jitter within radius.
                if (j != 0)
                {
                    pos += Random.insideUnitSphere * radius;
                }
                // Each position gives two vertices offset half the width either way along the
                // camera's up vector, forming the strip's two edges.
                strip.Add(pos - toCamera * width * 0.5f);
                strip.Add(pos + toCamera * width * 0.5f);
            }
        }

        width = Mathf.Lerp(lineWidth.first, lineWidth.second, tFactor) * lineScale;
        strip.Add(points[points.Length-1] - toCamera * width * 0.5f);
        strip.Add(points[points.Length - 1] + toCamera * width * 0.5f);
    }

    static void CreateLineMaterial()
    {
        // Built once and shared by all instances. HideAndDontSave keeps it out of the hierarchy
        // and the saved scene.
        if (!lineMaterial)
        {
            Shader shader = Shader.Find("Custom/Color Tint Unlit");
            lineMaterial = new Material(shader);
            lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            lineMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
            lineMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            lineMaterial.SetInt("_Cull", (int)UnityEngine.Rendering.CullMode.Off);
            lineMaterial.SetInt("_ZWrite", 1);
            lineMaterial.SetInt("_ZTest", (int)UnityEngine.Rendering.CompareFunction.Less);
            lineMaterial.renderQueue = 0;
        }
    }

    void OnRenderObject()
    {
        var editor = (Camera.current.cameraType == CameraType.SceneView);
        // Scene-view cameras always draw the strip; game cameras draw it only when this object's
        // layer is in their culling mask.
        var game = (Camera.current.cameraType == CameraType.Game && ((1 << gameObject.layer) & Camera.current.cullingMask) != 0);

        if (editor || game)
        {
            CreateLineMaterial();
            if (material != null)
            {
                material.SetPass(0);
            }
            else
            {
                lineMaterial.SetPass(0);
            }
            Draw();
        }
    }

    void Draw()
    {
        GL.PushMatrix();
        // Strip vertices are in local space, so the object's transform places them in the world.
        GL.MultMatrix(transform.localToWorldMatrix);
        
        GL.Begin(GL.QUADS);

        GL.Color(new Color(1f, 1f, 1f, 1f));
        
        // Each quad joins pair i to the next pair, in the order i, i+1, i+3, i+2 around its edge.
        // Example: 3 points with lineCount 5 give 11 pairs and 10 quads.
        for (int i = 0; i < strip.Count - 2; i += 2)
        {
            GL.TexCoord2(0, 0);
            GL.Vertex3(strip[i].x, strip[i].y, strip[i].z);
            GL.TexCoord2(0, 1);
            GL.Vertex3(strip[i + 1].x, strip[i + 1].y, strip[i + 1].z);
            GL.TexCoord2(1, 1);
            GL.Vertex3(strip[i + 3].x, strip[i + 3].y, strip[i + 3].z);

            
            GL.TexCoord2(1, 0);
            GL.Vertex3(strip[i + 2].x, strip[i + 2].y, strip[i + 2].z);
        }

        GL.End();
        GL.PopMatrix();
        
    }
    
}
