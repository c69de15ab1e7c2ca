/*
 * Paints two textures at once while the left mouse button is held. Start swaps each plane's
 * material texture for a writable copy. Update raycasts from the mouse and stamps brush1 on the
 * first texture and brush2 on the second at one shared pixel position, using flat colours. It then
 * logs the share of fully transparent pixels on the second texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class RayChangeColor : MonoBehaviour
{
    Ray ray;
    RaycastHit hit;

    public GameObject drawPlane;
    //获取材质
    Renderer drawRendere;
    public GameObject drawPlane2;
    //获取材质
    Renderer drawRendere2;

    public Texture2D brush1;
    public Texture2D brush2;


    //通过创建新的纹理来改变材质
    public Texture2D colorTexture;
    public Texture2D colorTexture2;

    public Color32 changeColor;
    public Color32 changeColor2;

    void Start()
    {
        //获取需要挠图的材质的渲染器
        drawRendere = drawPlane.GetComponent<Renderer>();
        //获取材质对象
        Material material = drawRendere.material;
        //创建一个和real等大的纹理
        colorTexture = new Texture2D(material.mainTexture.width, material.mainTexture.height);
        //获取material的颜色，填充到新纹理
        colorTexture.SetPixels32(((Texture2D)material.mainTexture).GetPixels32());
        //将新纹理赋值给材质
        material.mainTexture = colorTexture;
        //应用更改
        colorTexture.Apply();

        //给第二个
        drawRendere2 = drawPlane2.GetComponent<Renderer>();
        Material material2 = drawRendere2.material;
        colorTexture2 = new Texture2D(material2.mainTexture.width, material2.mainTexture.height);
        colorTexture2.SetPixels32(((Texture2D)material2.mainTexture).GetPixels32());
        material2.mainTexture = colorTexture2;
        colorTexture2.Apply();
    }
    /// <summary>
    /// hit.textureCoord is filled in only when the hit collider is a MeshCollider; otherwise it is
    /// zero and painting lands at the corner.
    /// </summary>
    void Update()
    {
        //按下鼠标左键
        if (Input.GetMouseButton(0))
        {
            //创建一条射线
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            //是否射线撞击到了collider
            if (Physics.Raycast(ray, out hit))
            {
                //获取撞击点的贴图坐标
                Vector2 pixelUV = hit.textureCoord;
                //知道了贴图的位置，剩下的与之前一样了
                int width = colorTexture.width;
                int height = colorTexture.height;


                // The pixel position comes from the first texture's size and is reused for the
                // second, so both land at the same relative spot only if the textures match in
                // size. A UV of (0.5, 0.25) on a 512×512 texture gives (256, 128).
                Vector2 coord = new Vector2((int)(pixelUV.x * width), (int)(pixelUV.y * height));

                Draw(coord, colorTexture, brush1,changeColor);
                Draw(coord, colorTexture2, brush2,changeColor2);

                Debug.Log("alpha:" + GetTextureAlpha(colorTexture2));
            }
        }
    }

    //！！特别注意在点击边缘的时候 ，SetPixel，会提示超出范围，但——仍然会显示出来，所以要控制范围
    //要控制笔刷的png下不能全透明，否者不会重新绘制 ，或者为透明的时候 直接不去绘制，不影响撞击中心点比较准确的
    /// <summary>
    /// 用于绘制的核心代码
    /// </summary>
    /// <param name="pPoint">射线撞击材质点的二维贴图坐标</param>
    /// <param name="pTexture">需要撞击的新材质</param>
    public void Draw(Vector2 pPoint, Texture2D pTexture,Texture2D brush,Color32 color)
    {
        Rect rect = new Rect(0, 0, pTexture.width, pTexture.height);
        // 绘制中心点使与点击坐标重合
        pPoint -= new Vector2(brush.width / 2, brush.height / 2);
        Debug.Log(pPoint.ToString());
        // After centring, a 32×32 brush clicked at (256, 128) starts at (240, 112) and covers up
        // to (271, 143).
        int originX = Mathf.FloorToInt(pPoint.x);
        int originY = Mathf.FloorToInt(pPoint.y);

        for (int x = 0; x < brush.width; x++)
        {
            for (int y = 0; y < brush.height; y++)
            {
                // Rect.Contains excludes the right and top edges, so only pixels with 0 ≤ x <
                // width and 0 ≤ y < height are written.
                Vector2 currPos = new Vector2(originX + x, originY + y);

                // 如果出了边界则忽略
                if (!rect.Contains(currPos)) continue;

                Color color2 = brush.GetPixel(x, y);
                // 如果笔刷透明度小于等于0.8则忽略
                if (color2.a <= 0.8f) continue;

                // Writes the flat colour rather than blending with the brush pixel, so brush alpha
                // only decides coverage.
                pTexture.SetPixel(originX + x, originY + y, color);
            }
        }
        pTexture.Apply();
    }

    public  float GetTextureAlpha(Texture2D texture)
    {
        Color[] colors = texture.GetPixels();

        int allCount = colors.Length; //总数
        int transparentCount = 0;
        
        for(int j = 0; j < allCount; j++)
        {
            // Counts only alpha exactly 0: with 1024 pixels of which 256 are clear, the method
            // returns 0.25; half-transparent pixels count as opaque.
            if(colors[j].a == 0)
            {
                transparentCount++;
                continue;
            }
        }

        return 1.0f*transparentCount/allCount;//剩余的百分比

    }

}
