// Stand-in for Stan's Assets camera/gallery pickers (AndroidCamera, IOSCamera and their results), written from the game's callers (not the vendor's code).
using System;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>No camera here: a pick completes one frame later as cancelled, unless a host or test has set NextPickedImage.</summary>
public class AndroidCamera : Singleton<AndroidCamera>
{
    /// <summary>Host/test hook: the picture the user picks next (used once). Null: the user cancels.</summary>
    public static Texture2D NextPickedImage;

    public event Action<AndroidImagePickResult> OnImagePicked;

    internal static void ResetStandIn() { NextPickedImage = null; }

    public void GetImageFromCamera() => Pick();
    public void GetImageFromGallery() => Pick();

    void Pick()
    {
        var image = NextPickedImage;
        NextPickedImage = null;
        var result = image != null
            ? new AndroidImagePickResult(AdroidActivityResultCodes.RESULT_OK, image)
            : new AndroidImagePickResult(AdroidActivityResultCodes.RESULT_CANCELED, null);
        Later(() => OnImagePicked?.Invoke(result));
    }
}

public class AndroidImagePickResult : AndroidActivityResult
{
    public AndroidImagePickResult(AdroidActivityResultCodes code, Texture2D image) : base(code) { Image = image; }

    public Texture2D Image { get; }
}

/// <summary>No camera here: a pick completes one frame later as cancelled, unless a host or test has set NextPickedImage.</summary>
public class IOSCamera : Singleton<IOSCamera>
{
    /// <summary>Host/test hook: the picture the user picks next (used once). Null: the user cancels.</summary>
    public static Texture2D NextPickedImage;

    public static event Action<IOSImagePickResult> OnImagePicked;

    internal static void ResetStandIn()
    {
        NextPickedImage = null;
        OnImagePicked = null;
    }

    public void PickImage(ISN_ImageSource source)
    {
        var image = NextPickedImage;
        NextPickedImage = null;
        var result = new IOSImagePickResult(image);
        Later(() => OnImagePicked?.Invoke(result));
    }
}

public enum ISN_ImageSource
{
    Album,
    Camera
}

public class IOSImagePickResult : Result
{
    public IOSImagePickResult(Texture2D image) : base(image == null ? new Error(0, "User cancelled") : null) { Image = image; }

    public Texture2D Image { get; }
}
