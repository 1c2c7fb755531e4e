using UnityEngine;

[System.Serializable]
public class CanvasRT_Render
{
    [ReadOnly]
    public RenderTexture renderRT;

    private Vector2 rectSize;

    public void Update()
    {
        if (ResAsChanged())
            GenerateRT();
    }

    public void SetNewCanvas()
    {
        rectSize = CanvasRT_Manager.instance.GetRectTransSize();
        GenerateRT();
    }

    private void GenerateRT()
    {
        if (CanvasRT_Manager.instance.canvasRTPanel == null)
            return;

        // The texture came from GetTemporary, so it goes back to the pool.
        if (renderRT != null)
            RenderTexture.ReleaseTemporary(renderRT);

        // 24 bits of depth buffer for the render camera; size is taken in pixels after the canvas
        // scale.
        // Anti-aliasing is given here, since it cannot change once the texture is created.
        renderRT = RenderTexture.GetTemporary((int)rectSize.x, (int)rectSize.y, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 2);

        // Both camera target and the panel image must point to the new texture, or the panel shows
        // the freed one.
        Camera_Referencer.instance.render.targetTexture = renderRT;
        CanvasRT_Manager.instance.canvasRTPanel.rawImage.texture = renderRT;
    }

    private bool ResAsChanged()
    {
        if (CanvasRT_Manager.instance.canvasRTPanel == null)
            return false;

        Vector2 newRectSize = CanvasRT_Manager.instance.GetRectTransSize();

        if(newRectSize != rectSize)
        {
            rectSize = newRectSize;
            return true;
        }

        return false;
    }
}
