/*
 * Lets the player scratch a card's surface away by painting an eraser brush into a render texture
 * that acts as the surface material's mask. Update reads the mouse button, maps the pointer to 0-1
 * coordinates over targetTransform and sets isScratching; OnPostRender, on the Camera of this same
 * object, then draws the Eraser material with GL as one stamp or a line of stamps. The same render
 * texture feeds the Progress material, and once EraseProgress reports at least EraseThreshold the
 * component disables itself, fires OnFinishedErasing and runs the optional commands. imageSize and
 * the render texture are only set up in ResetProgress, which the drawing code depends on.
 */
using Audio;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PaintCard : ManagedBehaviour
{
    public Material Eraser;
    public Material Progress;
    public Material ScratchSurface;

    public Image ScratchSurfaceImageSource;

    /// <summary>
    /// Each value divides both the render texture resolution and the line step count, so Medium
    /// halves a 512x512 image to a 256x256 mask.
    /// </summary>
    public enum Quality
    {
        Low = 4,
        Medium = 2,
        High = 1
    }

    public Quality RenderTextureQuality = Quality.Medium;
    private Rect textureRect = new Rect(0f, 0f, 1f, 1f);
    /// <summary>
    /// Makes the first OnPostRender clear the camera target to transparent, so the mask starts with
    /// nothing scratched.
    /// </summary>
    private bool isFirstFrame = true;


    public EraseProgress EraseProgress;
    public float EraseThreshold = 0.8f;
    public UnityEvent OnStartedErasing = new UnityEvent();

    public bool FinishWhileScratching = true;
    public bool RunCommandsOnFinish = true;
    public GameObjectCommand GameObjectComand;
    public UICommand UiCommand;
    public UICommand UiCommandBW;
    public BasicPanel BasicPanel;

    public float BrushMultiplier = 1f;
    public RectTransform targetTransform;

    private Camera thisCamera;
    private RenderTexture renderTexture;
    private Vector2 imageSize;
    private Vector2 eraseStartPosition;
    private Vector2 eraseEndPosition;

    private bool isScratching;

    private Vector2 newPosition;
    private Vector2 previousPosition;
    /// <summary>
    /// Stays true until DoManualScratch fires OnStartedErasing, and is set back to true when the
    /// card finishes with commands enabled, so the next manual scratch fires the event again.
    /// </summary>
    private bool _manualScratch = true;

    public bool IsScratching
    {
        get { return isScratching; }
    }

    // For gizmos debugging
    private bool canDrawGizmos;

    private float _progress;
    private const string MaskTexProperty = "_MaskTex";
    private const string MainTexProperty = "_MainTex";

    private bool _hasCreatedScratchSurfaceMaterial;

    [SerializeField]
    [AudioEvent]
    private string _onScratchAudio;

    public UnityEvent OnFinishedErasing;

    private Coroutine _movingCoroutine;

    protected override void OnAwake()
    {
        base.OnAwake();
        if (ScratchSurfaceImageSource == null)
        {
            Log.Error($"PaintCard {gameObject.name} is missing source image for ScratchSurface material. Fix this to prevent source material being modified", gameObject);
            return;
        }

        // Per-card copies, so the render texture assigned to Progress below does not change the
        // shared asset; the early return above leaves these materials uncopied.
        Eraser = new Material(Eraser);
        Progress = new Material(Progress);

        // SetScratchSurfaceTexture may already have made the copy, and the flag keeps it from
        // being copied a second time.
        if (!_hasCreatedScratchSurfaceMaterial)
        {
            CreateScratchSurfaceMaterial();
        }
    }

    /// <summary>
    /// Creates a unique material for this paint card. This prevents a single ScratchSurface material being modified and used across all paint cards.
    /// </summary>
    private void CreateScratchSurfaceMaterial()
    {
        ScratchSurface = new Material(ScratchSurface);
        ScratchSurfaceImageSource.material = ScratchSurface;
        _hasCreatedScratchSurfaceMaterial = true;
    }

    /// <summary>
    /// Use this from other scripts to change the ScratchSurface texture. 
    /// </summary>
    /// <param name="texture"></param>
    public void SetScratchSurfaceTexture(Texture texture)
    {
        if (!_hasCreatedScratchSurfaceMaterial)
        {
            CreateScratchSurfaceMaterial();
        }
        ScratchSurface.mainTexture = texture;
    }

    public void ResetProgress()
    {
        enabled = true;
        EraseProgress.ResetProgress();
        GetImageSize();
        CreateRenderTexture();
        // Both positions are zeroed together so the first draw after a reset is a single stamp,
        // not a line from a stale point.
        newPosition = previousPosition = Vector2.zero;
    }

    void OnPostRender()
    {
        // Drawing is skipped only while the panel is fading; alpha of exactly 0 or 1 lets it go
        // on.
        if (BasicPanel.CanvasGroup.alpha > 0.0f && BasicPanel.CanvasGroup.alpha < 1.0f) return;
        if (isFirstFrame)
        {
            GL.Clear(false, true, Color.clear);
            isFirstFrame = false;
        }

        if (isScratching)
        {
            // Equal positions mean the pointer has not moved, for example on the press frame, so
            // one stamp is drawn instead of a line.
            if (newPosition == previousPosition)
                ScratchHole();
            else
                ScratchLine();
        }
    }

    private void UpdatePosition()
    {
        if (!MouseIsOverTargetTransform()) return;
        // Normalize the position to a 0-1 range
        Vector2 localPos;
        if (
            !RectTransformUtility.ScreenPointToLocalPointInRectangle(targetTransform, Input.mousePosition, null,
                out localPos)) return;
        // Turns a local point into 0-1 by adding half the size; with a centred pivot and width
        // 200, x of -100 gives 0, 0 gives 0.5 and 100 gives 1.
        newPosition = new Vector2(
            (localPos.x + targetTransform.GetWidth() / 2) / targetTransform.GetWidth(),
            (localPos.y + targetTransform.GetHeight() / 2) / targetTransform.GetHeight());
    }

    private bool MouseIsOverTargetTransform()
    {
        if (!RectTransformUtility.RectangleContainsScreenPoint(targetTransform, Input.mousePosition, null)) return false;
        return true;
    }

    void OnDrawGizmos()
    {
        if (!canDrawGizmos) return;

        Gizmos.color = Color.red;
        Gizmos.DrawCube(newPosition, Vector3.one / 2);
    }

    private void Update()
    {
        if (BasicPanel.CanvasGroup.alpha > 0.0f && BasicPanel.CanvasGroup.alpha < 1.0f) return;
        
        // Kept so the scratch audio starts only on the frame scratching begins.
        var wasScratching = isScratching;
        
        if (Input.GetMouseButtonUp(0))
        {
            isScratching = false;
            StopScratchAudio();
        }
        
        if (Input.GetMouseButton(0) && MouseIsOverTargetTransform())
        {
            previousPosition = newPosition;
            UpdatePosition();
            isScratching = true;
        }
        
        // On the press frame the held branch above also runs, so this one then sets
        // previousPosition equal to newPosition, making the first draw a stamp rather than a line
        // from where the last stroke ended.
        if (Input.GetMouseButtonDown(0) && MouseIsOverTargetTransform())
        {
            isScratching = true;
            UpdatePosition();
            previousPosition = newPosition;
        }

        if (!wasScratching && isScratching)
        {
            AudioManager.Controller.PlayAudioEvent(_onScratchAudio, true);
        }

        if (EraseProgress.GetProgress() >= EraseThreshold)
        {
            // With FinishWhileScratching off, completion waits until the button is released.
            if (!FinishWhileScratching && isScratching)
            {
                return;
            }
            

            // Disabling stops Update, so the finish steps below run once per reset.
            enabled = false;

            isScratching = false;
            
            OnFinishedErasing.Invoke();

            StopScratchAudio();

            if (RunCommandsOnFinish)
            {
                if (GameObjectComand != null)
                {
                    GameObjectComand.Run();
                }

                if (UiCommand != null)
                {
                    UiCommand.Run();
                }

                if (UiCommandBW != null)
                {
                    UiCommandBW.Run();
                }
                _manualScratch = true;
            }
        }
    }

    /// <summary>
    /// The position is in targetTransform's local space and is normalised the same way as
    /// UpdatePosition; it also forces RunCommandsOnFinish and FinishWhileScratching on.
    /// </summary>
    public void DoManualScratch(Vector2 position)
    {
        if (_manualScratch)
        {
            OnStartedErasing.Invoke();
            _manualScratch = false;
        }

        isScratching = true;
        RunCommandsOnFinish = true;
        FinishWhileScratching = true;
        newPosition = new Vector2(
            (position.x + targetTransform.GetWidth() / 2) / targetTransform.GetWidth(),
            (position.y + targetTransform.GetHeight() / 2) / targetTransform.GetHeight());
        previousPosition = newPosition;
        ScratchLine();
        // Restarting the timer on each call keeps isScratching true while calls keep coming, and
        // it drops 0.5 seconds after the last one.
        if (_movingCoroutine != null)
        {
            StopCoroutine(_movingCoroutine);
            _movingCoroutine = null;
        }

        // Unity cannot start a coroutine on an inactive object.
        if (gameObject.activeSelf)
        {
            _movingCoroutine = StartCoroutine(StopManualScratchLine());
        }
    }

    public IEnumerator StopManualScratchLine()
    {
        yield return new WaitForSeconds(0.5f);
        isScratching = false;
    }

    public void StopScratchAudio()
    {
        AudioManager.Controller.StopAudioEvent(_onScratchAudio);
    }

    private void CreateRenderTexture()
    {
        thisCamera = GetComponent<Camera>();

        if (thisCamera != null)
        {
            // Divides by the quality value, so a 1024x512 image at Low gives a 256x128 texture.
            Vector2 textureScale = new Vector2(imageSize.x / (int)RenderTextureQuality,
                imageSize.y / (int)RenderTextureQuality);
            renderTexture = new RenderTexture((int)textureScale.x, (int)textureScale.y, 0, RenderTextureFormat.ARGB32);

            renderTexture.Create();

            // One texture serves as the surface mask, the progress input and the camera target, so
            // GL drawing on this camera lands straight in the mask.
            ScratchSurface.SetTexture(MaskTexProperty, renderTexture);
            Progress.SetTexture(MainTexProperty, renderTexture);
            thisCamera.targetTexture = renderTexture;
        }
        else
        {
            Debug.LogError("Camera not found!");
        }
    }

    private void GetImageSize()
    {
        imageSize = new Vector2(ScratchSurface.mainTexture.width, ScratchSurface.mainTexture.height);
    }

    /// <summary>
    /// Emits one quad showing the whole eraser texture, corners in top-left, top-right,
    /// bottom-right, bottom-left order; it must be called between GL.Begin(GL.QUADS) and GL.End.
    /// </summary>
    void DrawQuad(Rect positionRect)
    {
        GL.TexCoord2(textureRect.xMin, textureRect.yMax);
        GL.Vertex3(positionRect.xMin, positionRect.yMax, 0); // Top Left

        GL.TexCoord2(textureRect.xMax, textureRect.yMax);
        GL.Vertex3(positionRect.xMax, positionRect.yMax, 0); // Top Right

        GL.TexCoord2(textureRect.xMax, textureRect.yMin);
        GL.Vertex3(positionRect.xMax, positionRect.yMin, 0); // Bottom Right

        GL.TexCoord2(textureRect.xMin, textureRect.yMin);
        GL.Vertex3(positionRect.xMin, positionRect.yMin, 0); // Bottom Left
    }

    private void ScratchHole()
    {
        // The rect is centred on newPosition with a half-size of eraser pixels times
        // BrushMultiplier over image pixels; a 64-pixel eraser on a 512-pixel image at multiplier
        // 1 gives a half-size of 0.125 and a width of 0.25.
        Rect positionRect = new Rect(newPosition.x - ((Eraser.mainTexture.width * BrushMultiplier) / imageSize.x),
            newPosition.y - ((Eraser.mainTexture.height * BrushMultiplier) / imageSize.y),
            (Eraser.mainTexture.width * BrushMultiplier) / imageSize.x * 2
            , (Eraser.mainTexture.height * BrushMultiplier) / imageSize.y * 2
        );

        GL.PushMatrix();
        // Orthographic 0-1 space matches the normalised pointer positions.
        GL.LoadOrtho();
        Eraser.SetPass(0);
        GL.Begin(GL.QUADS);

        GL.Color(Color.white);

        DrawQuad(positionRect);

        GL.End();
        GL.PopMatrix();
    }

    private void ScratchLine()
    {
        GL.PushMatrix();
        GL.LoadOrtho();
        Eraser.SetPass(0);
        GL.Begin(GL.QUADS);

        GL.Color(Color.white);

        // A distance of 0.1 at Medium gives 20 / 2 = 10 stamps; stamps run from previousPosition
        // for indices 0 to steps - 1, so newPosition itself is reached by the next call's first
        // stamp.
        int steps = (((int)(Vector2.Distance(newPosition, previousPosition) * 200)) / (int)RenderTextureQuality);
        Vector2 stepVector = (newPosition - previousPosition) / steps;


        for (int i = 0; i < steps; i++)
        {
            Rect positionRect = new Rect(
                previousPosition.x + (stepVector.x * i) - ((Eraser.mainTexture.width * BrushMultiplier) / imageSize.x),
                previousPosition.y + (stepVector.y * i) - ((Eraser.mainTexture.height * BrushMultiplier) / imageSize.y),
                (Eraser.mainTexture.width * BrushMultiplier) / imageSize.x * 2
                , (Eraser.mainTexture.height * BrushMultiplier) / imageSize.y * 2);
            DrawQuad(positionRect);
        }

        GL.End();
        GL.PopMatrix();
    }
}
