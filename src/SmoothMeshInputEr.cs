/*
 * Flattens a mesh under the mouse. While the left button is held, each vertex above y = 0 within
 * smoothRange of the hit point is lowered toward 0. The mesh and its collider are then refreshed,
 * and smoothPercent records what fraction of vertices have reached 0.
 */
using UnityEngine;

public class SmoothMeshInputEr :MonoBehaviour
{
    public MeshFilter targetMeshFilter;
    private Mesh targetMesh;
    private MeshCollider collider;
    public Camera mainCamera;

    private Vector3[] originalVertices;
    private Vector3[] displacedVertices;
    private Vector3[] vertexVelocities;
    private int verticesCount;


    public float smoothRange = 0.2f;
    public float smoothPower = 1.0f;

    public float smoothPercent;//完成度
    // Start is called before the first frame update
    void Start()
    {
        // MeshFilter.mesh gives this filter its own mesh copy, so the edits do not reach the
        // shared asset.
        targetMesh = targetMeshFilter.mesh;
        collider = this.gameObject.GetComponent<MeshCollider>();
        verticesCount = targetMesh.vertices.Length;
        originalVertices = targetMesh.vertices;
        displacedVertices = targetMesh.vertices;
        vertexVelocities = new Vector3[verticesCount];
    }


    private void Update()
    {
        SmoothInput();
    }

    private void SmoothInput()
    {
        if (Input.GetMouseButton(0))//点击
        {
            //点击检测
            RaycastHit hit;
            if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit))
            {

                // Vertex positions are in mesh-local space, so the hit point is converted before
                // distances are measured.
                Vector3 clickPoint = targetMeshFilter.transform.InverseTransformPoint(hit.point); //把碰撞点转化到目标网格的本地坐标系下
                int smoothFinishCount = 0; //记录表面物体退完的数量
                for (int i = 0; i < verticesCount; i++)
                {
                    float distance = Vector3.Distance(targetMesh.vertices[i], clickPoint);
                    //检查在笔水粉范围内，退水
                    if (targetMesh.vertices[i].y > 0 && distance <= smoothRange)
                    {
                        //退水算法，需要根据长度 设置不同的退水深度，模仿涂抹
                        float slowVelocity = smoothPower * (distance / smoothRange) > smoothPower ? smoothPower : smoothPower * (distance / smoothRange);
                        
                        // The drop grows with distance from the hit: with range 0.2 and power 1, a
                        // vertex 0.1 away sinks 0.5 per frame and one at the centre barely moves.
                        // The smoothPower cap never applies, since distance ≤ smoothRange here.
                        displacedVertices[i].y -= slowVelocity; //退水y轴方向
                        if(displacedVertices[i].y <= 0)
                        {
                            displacedVertices[i].y = 0;
                        }
                    }

                    // Counted for every vertex, not just those in range, so vertices that started
                    // at y = 0 already count as finished.
                    if(displacedVertices[i].y == 0)//退完为0
                    {
                        smoothFinishCount++;
                    }
                }
                smoothPercent = (1.0f * smoothFinishCount) / verticesCount;
            }

            //刷新物体形状
            targetMesh.vertices = displacedVertices;
            targetMesh.RecalculateNormals();
            collider.sharedMesh = targetMesh;
        }
    }



}
