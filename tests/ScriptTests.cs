/*
 * Tests components that no level uses by building them by hand. Helpers make a main camera at (0,
 * 10, 0), one-unit planes with an 8x8 rust texture, and solid-colour brushes. Hold sets
 * Input.mousePosition and keeps the left button down for a given number of frames. Each test calls
 * Reset first, and the asserted pixel counts follow from the 8x8 texture and the 2x2 or 4x4
 * brushes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// Scripts that no level uses, each on an object with the fields an inspector would set, run by
/// frames with the pointer through Input.
/// </summary>
public class ScriptTests
{
    /// <summary>
    /// Opaque colour for every plane texture, so painted pixels stand out by alpha or green
    /// channel.
    /// </summary>
    static readonly Color32 rust = new Color32(150, 75, 30, 255);

    static Texture2D Filled(int size, Color32 color)
    {
        Texture2D texture = new Texture2D(size, size);
        // SetPixels32 takes size * size colours, one per pixel.
        texture.SetPixels32(Enumerable.Repeat(color, size * size).ToArray());
        return texture;
    }

    static void MainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 10, 0);
        camera.AddComponent<Camera>();
    }

    /// <summary>
    /// A plane one unit wide at the origin with an 8x8 texture.
    /// </summary>
    static GameObject Plane(string name)
    {
        GameObject plane = new GameObject(name);
        // A flat one-unit-square box collider at the origin that rays from the camera can hit.
        plane.AddComponent<BoxCollider>().size = new Vector3(1, 0, 1);
        plane.AddComponent<MeshRenderer>().sharedMaterial = new Material { mainTexture = Filled(8, rust) };
        return plane;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Uses a 0.001 tolerance because positions and scales are stepped by floats over many
        // frames.
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + ", got " + actual);
    }

    static void Hold(float x, float y, int frames)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        // The button stays down for all the given frames and is released only after them.
        Input.SetMouseButton(0, true);
        Engine.Frames(frames);
        Input.SetMouseButton(0, false);
    }

    [Fact]
    public void AudioManagerPlaysLoadedClipsUntilMuted()
    {
        Reset();
        AudioManager audio = AudioManager.GetInstance();
        audio.InitClips();

        audio.PlayEffect(AudioManager.ROEL_HIT_1);
        Assert.Equal("hit1", Assert.Single(audio.audioSource.playing).name);

        // After SetEffectOpen(true), HIT_2 is expected not to play.
        audio.SetEffectOpen(true);
        audio.PlayEffect(AudioManager.ROEL_HIT_2);
        Assert.False(audio.audioSource.isPlaying);
    }

    [Fact]
    public void RayChangeColorPaintsBothPlanesUnderThePointer()
    {
        Reset();
        MainCamera();
        RayChangeColor painter = new GameObject("Painter").AddComponent<RayChangeColor>();
        painter.drawPlane = Plane("Plane");
        painter.drawPlane2 = Plane("Plane2");
        // Second plane at x 5: the pointer only hits the first, yet the second must be painted at
        // the same texture point.
        painter.drawPlane2.transform.position = new Vector3(5, 0, 0);
        painter.brush1 = Filled(2, new Color32(255, 255, 255, 255));
        painter.brush2 = Filled(4, new Color32(255, 255, 255, 255));
        painter.changeColor = new Color32(0, 0, 0, 0);
        painter.changeColor2 = new Color32(0, 255, 0, 255);
        Hold(0.1f, 0.1f, 2);

        Color32[] first = painter.colorTexture.GetPixels32();
        Color32[] second = painter.colorTexture2.GetPixels32();
        // The 2x2 brush clears 4 of 64 pixels, including the centre (4, 4). The 4x4 brush paints
        // 16 pixels green on the second plane.
        Assert.Equal(4, first.Count(p => p.a == 0));
        Assert.Equal(0, first[4 * 8 + 4].a);
        Assert.Equal(16, second.Count(p => p.g == 255));
        Assert.Equal(255, second[4 * 8 + 4].g);
        Assert.Same(painter.colorTexture2, painter.drawPlane2.GetComponent<Renderer>().material.mainTexture);
    }

    [Fact]
    public void RayChangeColorForOnePaintsItsPlaneNotTheSourceTexture()
    {
        Reset();
        MainCamera();
        RayChangeColorForOne painter = new GameObject("Painter").AddComponent<RayChangeColorForOne>();
        painter.drawPlane = Plane("Plane");
        Texture2D source = (Texture2D)painter.drawPlane.GetComponent<Renderer>().sharedMaterial.mainTexture;
        painter.brush1 = Filled(2, new Color32(255, 255, 255, 255));
        painter.changeColor = new Color32(0, 0, 0, 0);
        Hold(0, 0, 1);

        // GetTextureAlpha gives the share of transparent pixels: 4 of 64 = 0.0625 painted. The
        // source texture stays fully opaque at 0, so painting worked on a copy.
        Assert.Equal(4 / 64f, painter.GetTextureAlpha(painter.colorTexture));
        Assert.Same(painter.colorTexture, painter.drawPlane.GetComponent<Renderer>().material.mainTexture);
        Assert.Equal(0, painter.GetTextureAlpha(source));
    }

    [Fact]
    public void SmoothMeshLowersTheVerticesInRangeAndReportsTheShareAtZero()
    {
        Reset();
        MainCamera();
        GameObject water = new GameObject("Water");
        Mesh mesh = new Mesh();
        // Nine vertices in a 0.2-wide grid around the origin at height 1, plus a tenth at x 0.5
        // outside the pointer's range.
        mesh.vertices = Enumerable.Range(0, 9).Select(i => new Vector3((i % 3 - 1) * 0.1f, 1, (i / 3 - 1) * 0.1f)).Append(new Vector3(0.5f, 1, 0)).ToArray();
        water.AddComponent<MeshFilter>().sharedMesh = mesh;
        water.AddComponent<MeshCollider>().sharedMesh = mesh;
        SmoothMeshInputEr smoother = water.AddComponent<SmoothMeshInputEr>();
        smoother.targetMeshFilter = water.GetComponent<MeshFilter>();
        smoother.mainCamera = Camera.main;
        smoother.smoothPower = 2;
        Hold(0, 0, 3);

        Vector3[] vertices = smoother.targetMeshFilter.mesh.vertices;
        // With smoothPower 2 held for 3 frames, 8 of the 9 grid vertices reach y 0 and the far
        // vertex keeps y 1. smoothPercent 0.8 is those 8 of all 10 vertices.
        Assert.Equal(8, vertices.Count(v => v.y == 0));
        Assert.Equal(1, vertices[9].y);
        Assert.Equal(0.8f, smoother.smoothPercent);
        // The shared mesh keeps y 1 because the edits go to the filter's own mesh.
        Assert.Equal(1, mesh.vertices[0].y);
    }

    [Fact]
    public void BreatheEffectPulsesBetweenItsMinAndMaxScale()
    {
        Reset();
        Transform heart = new GameObject("Heart").AddComponent<BreatheEffect>().transform;

        // Scale is expected to reach 1.3 after 50 frames, fall back to 1 by frame 100 and reach
        // 1.3 again at frame 150.
        Engine.Frames(50);
        Near(new Vector3(1.3f, 1.3f, 1.3f), heart.localScale);
        Engine.Frames(25);
        Assert.InRange(heart.localScale.x, 1.1f, 1.2f);
        Engine.Frames(25);
        Near(Vector3.one, heart.localScale);
        Engine.Frames(50);
        Near(new Vector3(1.3f, 1.3f, 1.3f), heart.localScale);
    }

    [Fact]
    public void ForwardEffectMovesToItsEndAndStartsOver()
    {
        Reset();
        GameObject arrow = new GameObject("Arrow", typeof(RectTransform));
        arrow.transform.localPosition = new Vector3(10, 20, 0);
        ForwardEffect effect = arrow.AddComponent<ForwardEffect>();
        effect.end = new Vector3(110, 20, 0);

        Engine.Frames(50);
        // After 50 frames the arrow is at x 60, halfway from 10 to 110, and start holds the
        // initial position.
        Near(new Vector3(60, 20, 0), arrow.transform.localPosition);
        Near(new Vector3(10, 20, 0), effect.start);
        Engine.Frames(49);
        Assert.InRange(arrow.transform.localPosition.x, 108, 110);
        Engine.Frames(2);
        // Passing 110 sends the arrow back to start at x 10.
        Assert.InRange(arrow.transform.localPosition.x, 10, 12);
    }

    [Fact]
    public void BrushPaintsOnlyItsOpaquePixelsInsideTheTexture()
    {
        Reset();
        RayChangeColorForOne painter = new GameObject("Painter").AddComponent<RayChangeColorForOne>();
        Texture2D texture = Filled(8, rust);
        Texture2D brush = Filled(4, new Color32(255, 255, 255, 255));
        // Brush corner (3, 3) gets alpha 204 while every other brush pixel stays opaque.
        brush.SetPixel(3, 3, new Color32(255, 255, 255, 204));
        // Centred on texture pixel (0, 0), only the brush's upper-right 2x2 quarter lands inside
        // the texture.
        painter.Draw(new Vector2(0, 0), texture, brush, new Color32(0, 0, 0, 0));

        Color32[] pixels = texture.GetPixels32();
        // Pixels 0, 1 and 8 are (0, 0), (1, 0) and (0, 1). Pixel 9, (1, 1), lies under the brush's
        // alpha-204 corner and stays rust.
        Assert.Equal(new[] { 0, 1, 8 }, Enumerable.Range(0, 64).Where(i => pixels[i].a == 0));
    }

    [Fact]
    public void ClipThatFailsToLoadIsLeftOutAndNotPlayed()
    {
        string resources = Path.Combine(Path.GetTempPath(), "repair-game-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(Path.Combine(resources, "Audio"));
        // Copies a real hit1 clip into a temporary Resources folder and writes plain text as hit2,
        // so hit2 fails to load and HIT_3 has no file at all.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "Audio", "hit1.wav"), Path.Combine(resources, "Audio", "hit1.wav"));
        File.WriteAllText(Path.Combine(resources, "Audio", "hit2.wav"), "not a clip");
        Reset(null, resources);
        AudioManager audio = AudioManager.GetInstance();
        Engine.Frame();
        audio.InitClips();

        audio.PlayEffect(AudioManager.ROEL_HIT_2);
        audio.PlayEffect(AudioManager.ROEL_HIT_3);
        // Neither the unreadable clip nor the absent one plays, while HIT_1 still does.
        Assert.False(audio.audioSource.isPlaying);
        audio.PlayEffect(AudioManager.ROEL_HIT_1);
        Assert.True(audio.audioSource.isPlaying);
    }
}
