// Stand-in for the Prime31 Etcetera Android plugin: web view, progress dialog, toast, e-mail composer and
// gallery; each prints what the phone would show. The gallery is persistentDataPath/Gallery.
using System;
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
    public static void showWebView(string title, string url) { Console.WriteLine("[Etcetera] web view \"" + title + "\": " + url); }
    public static void showProgressDialog(string title, string message) { Console.WriteLine("[Etcetera] progress dialog \"" + title + "\" \"" + message + "\""); }
    public static void hideProgressDialog() { Console.WriteLine("[Etcetera] progress dialog hidden"); }
    public static void showToast(string text, bool useShortDuration) { Console.WriteLine("[Etcetera] toast: " + text); }
    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath) {
        Console.WriteLine("[Etcetera] e-mail composer to \"" + toAddress + "\" subject \"" + subject + "\" html " + isHTML + " attachment " + attachmentFilePath + "\n" + text);
    }
    /// <summary>Copies the image into the gallery folder; true when the file was there to copy.</summary>
    public static bool saveImageToGallery(string pathToPhoto, string title) {
        string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
        Directory.CreateDirectory(gallery);
        if (!File.Exists(pathToPhoto)) { Console.WriteLine("[Etcetera] gallery: no file " + pathToPhoto); return false; }
        string target = Path.Combine(gallery, Path.GetFileName(pathToPhoto));
        File.Copy(pathToPhoto, target, true);
        Console.WriteLine("[Etcetera] saved to gallery \"" + title + "\": " + target);
        return true;
    }
}
