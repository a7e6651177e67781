/*
 * Tests camera touch control and the input field component using the host's simulated touches.
 * MakeCamera opens a scene with a 100 by 100 pixel deadzone at the screen's lower left and a
 * camera carrying CameraControl. The control has both sensitivities at 10, zoom limits of 2 to 6
 * and a minimum swipe of 5 pixels. Each test feeds touches one frame at a time and reads the
 * camera's position or orthographic size.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlTests : EngineTest
{
    Camera MakeCamera()
    {
        Camera cam = null;
        Open("Camera", () =>
        {
            GameObject deadzone = new GameObject("Deadzone", typeof(RectTransform));
            deadzone.GetComponent<RectTransform>().screenRect = new Rect(0, 0, 100, 100);
            cam = new GameObject("Main Camera", typeof(Camera), typeof(CameraControl)).GetComponent<Camera>();
            CameraControl control = cam.GetComponent<CameraControl>();
            control.sensitivityMove = control.sensitivityZoom = 10;
            control.minMaxZoom = new Vector2(2, 6);
            control.minSwipeDist = 5;
            control.swipeDeadzones = new[] { deadzone.GetComponent<RectTransform>() };
        });
        return cam;
    }

    [Fact]
    public void ASwipeMovesTheCameraAgainstTheFingerOutsideTheDeadzones()
    {
        Camera cam = MakeCamera();
        // The finger moves 40 pixels right and 40 up, and the camera must move to negative x and
        // z.
        Engine.Touch(new Vector2(500, 300));
        Engine.Frame();
        Engine.Touch(new Vector2(540, 340));
        Engine.Frame();
        Vector3 moved = cam.transform.position;
        Assert.True(moved.x < 0 && moved.z < 0);

        // This swipe starts inside the deadzone's 0..100 square, so the position must not change;
        // positions are compared to two decimals through ToString.
        Engine.Touch(new Vector2(50, 50));
        Engine.Frame();
        Engine.Touch(new Vector2(90, 90));
        Engine.Frame();
        Assert.Equal(moved.ToString(), cam.transform.position.ToString());
    }

    [Fact]
    public void APinchZoomsWithinMinMaxZoom()
    {
        Camera cam = MakeCamera();
        Engine.Touch(new Vector2(400, 300), new Vector2(600, 300));
        Engine.Frame();
        Engine.Touch(new Vector2(390, 300), new Vector2(610, 300));
        Engine.Frame();
        Assert.True(cam.orthographicSize > 5);
        // Spreading the fingers further pushes the size to its cap of 6. Bringing them from 440
        // down to 141 pixels apart then drives it to the floor of 2.
        for (int i = 0; i < 100; i++)
        {
            Engine.Touch(new Vector2(380 - i, 300), new Vector2(620 + i, 300));
            Engine.Frame();
        }
        Assert.Equal(6, cam.orthographicSize);
        for (int i = 0; i < 300; i++)
        {
            Engine.Touch(new Vector2(280 + i / 2f, 300), new Vector2(720 - i / 2f, 300));
            Engine.Frame();
        }
        Assert.Equal(2, cam.orthographicSize);
    }

    [Fact]
    public void SelectingTheInputFieldKeepsItsText()
    {
        GameObject field = new GameObject("Name", typeof(UIInputFieldCaretFix));
        field.GetComponent<InputField>().text = "My course";
        field.GetComponent<UIInputFieldCaretFix>().OnSelect(new UnityEngine.EventSystems.BaseEventData());
        Assert.Equal("My course", field.GetComponent<InputField>().text);
    }
}
