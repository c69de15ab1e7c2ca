/*
 * Implements a rubbing tool that paints over a rust texture. DoStart copies the renderer's texture
 * into a new writable one. While the button is held, each DoRayUpdate moves the pen by the
 * pointer's change, casts a ray straight down onto the Rust layer, and stamps the brush shape in
 * changeColor at the hit's texture coordinate. When the share of fully transparent pixels passes
 * end, the pen ends itself and then the linked main step. BackToOrigin clears the drag anchor so
 * the next press does not jump.
 */
using UnityEngine;
using UnityEngine.UI;

public class CleanPen : BaseGameStep
{
    public BaseGameStep main;

    private Ray ray;
    private RaycastHit hit;
    public Renderer drawRendere;
    public Texture2D brush1;
    public Texture2D colorTexture;
    public Color32 changeColor;
    [Header("结束百分比")]
    public float end = 0.95f;
    public GameObject cheanEff;

    private bool isOver;

    public override void DoStart()
    {
        base.DoStart();
        Material mat = drawRendere.material;
        // Painting goes into this new texture rather than the one first assigned; the cast
        // requires the main texture to be a Texture2D.
        colorTexture = new Texture2D(mat.mainTexture.width, mat.mainTexture.height);
        colorTexture.SetPixels32(((Texture2D)mat.mainTexture).GetPixels32());
        mat.mainTexture = colorTexture;
        colorTexture.Apply();
        transform.localPosition = new Vector3(0.5f, transform.localPosition.y, 0.5f);
    }

    public override void DoEnd()
    {
        base.DoEnd();
        gameObject.SetActive(false);
        main.DoEnd();
    }

    public Vector3 holdPos = Vector3.zero;
    public override void DoRayUpdate(Vector3 point)
    {
        base.DoRayUpdate(point);
        if (isOver) { return; }
        // Vector3.zero means no drag is in progress, so the first call only records the anchor and
        // recentres the pen.
        if (holdPos == Vector3.zero)
        {
            holdPos = point;
            transform.localPosition = new Vector3(0.5f, transform.localPosition.y, 0.5f);
            cheanEff.SetActive(true);
        }
        else
        {
            // The pen moves by the anchor minus the new point, which is opposite to the pointer's
            // motion; e.g. a pointer move of +1 on x moves the pen -1 in its local space.
            Vector3 dis = holdPos - point;
            holdPos = point;
            gameObject.transform.Translate(dis.x, 0, dis.z);
            ray = new Ray(transform.position, Vector3.down);
            if (Physics.Raycast(ray, out hit, 10f, LayerMask.GetMask("Rust")))
            {
                Vector2 pos = hit.textureCoord;
                int width = colorTexture.width;
                int height = colorTexture.height;
                // The UV is scaled to pixels and truncated; e.g. uv (0.5, 0.25) on a 256x256
                // texture gives pixel (128, 64).
                Vector2 texturePos = new Vector2((int)(pos.x * width), (int)(pos.y * height));
                Draw(texturePos, colorTexture, brush1, changeColor);
                if (GetTextureAlpha(colorTexture) > end && !isOver)
                {
                    isOver = true;
                    DoEnd();
                }
            }
        }

    }

    //绘制图片指定颜色
    public void Draw(Vector2 pPoint, Texture2D pTexture, Texture2D brush, Color32 color)
    {
        //绘制范围
        Rect limitAreaRect = new Rect(0, 0, pTexture.width, pTexture.height);
        //pixel to UV.so (x,y) is the position of mouse.
        pPoint -= new Vector2(brush.width / 2, brush.height / 2);
        // The brush is centred on the point; e.g. a 32x32 brush at (128,64) starts at (112,48).
        int beginx = Mathf.FloorToInt(pPoint.x);
        int beginy = Mathf.FloorToInt(pPoint.y);

        for (int x = 0; x < brush.width; x++)
        {
            for (int y = 0; y < brush.height; y++)
            {
                Vector2 changePos = new Vector2(beginx + x, beginy + y);
                // Pixels outside the texture are skipped, and only brush pixels with alpha above
                // 0.8 paint.
                if (limitAreaRect.Contains(changePos) && brush.GetPixel(x, y).a > 0.8f)
                {
                    pTexture.SetPixel(beginx + x, beginy + y, color);
                }
            }
        }
        pTexture.Apply();
    }

    //获取透明占比
    public float GetTextureAlpha(Texture2D texture)
    {
        Color[] pix = texture.GetPixels(); //把该纹理的所有颜色都赋值给数组
        int length = pix.Length;
        int total = 0;
        for (int i = 0; i < length; i++)
        {
            // Only an alpha of exactly zero counts, so painted pixels count toward end only if
            // changeColor has alpha 0.
            if (pix[i].a == 0)
            {
                total++;
            }
        }
        return (float)total / length; //通过判断透明像素点的数量，判断该纹理的透明占比
    }

    public override void BackToOrigin()
    {
        base.BackToOrigin();
        holdPos = Vector3.zero;
        cheanEff.SetActive(false);
    }


}
