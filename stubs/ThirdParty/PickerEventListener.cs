/*
 * Stand-in for the Android image-picker plug-in (com.astricstore.imagevideocontactpicker): the events its C# side
 * raises when the user picks a picture, and its Java class AndroidPicker, whose BrowseForImage "picks" the picture
 * file that the setting PICKER_IMAGE (environment) names, as the device's picker would; with no setting the user
 * cancels.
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

    static PickerEventListener()
    {
        AndroidJavaClass.plugins["com.astricstore.imagevideocontactpicker.AndroidPicker"] = (method, args) =>
        {
            if (method == "BrowseForImage")
                OnImagePicked(Environment.GetEnvironmentVariable("PICKER_IMAGE"));
        };
    }

    static void OnImagePicked(string path)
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
