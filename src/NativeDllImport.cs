/*
 * Binds the native "rasign" library's signature_hmac export as a static method returning a string.
 */
using System;
using System.Runtime.InteropServices;

public class NativeDllImport
{
    [DllImport("rasign", EntryPoint="signature_hmac")]
    public static extern String signature_hmac(int method_id, int key_id, string url, uint timestamp, string data);
}
