/// <summary>
/// English texts for connection, loading and upload status messages, in public static fields that
/// any code can read or replace.
/// </summary>
public class Lang
{
	public static string strConnectionFiled = "Connection failed";
	public static string strLoading = "Loading...";
	public static string strUploading = "Uploading...";
	public static string strUploadFiled = "Upload failed";
	public static string strUploadComplete = "Upload complete";
}
