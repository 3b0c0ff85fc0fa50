/*
 * Stand-in for the C# side of the Android image-picker plug-in (com.astricstore.imagevideocontactpicker):
 * the events it raises when the user picks a picture. No device picker runs here; OnImagePicked raises
 * them for a picture file, as the plug-in does once a picture is chosen.
 */
using System;
using System.IO;
using UnityEngine;

public static class PickerEventListener
{
    public static event Action<string> onImageSelect;
    public static event Action<string, Texture2D> onImageLoad;
    public static event Action<string> onError;
    public static event Action onCancel;

    public static void OnImagePicked(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            onCancel?.Invoke();
            return;
        }

        onImageSelect?.Invoke(path);
        var tex = new Texture2D(2, 2);
        if (File.Exists(path) && tex.LoadImage(File.ReadAllBytes(path)))
            onImageLoad?.Invoke(path, tex);
        else
            onError?.Invoke("Cannot load image: " + path);
    }
}
