public class WSAImagePickedResult
{
	public WSAImagePickedResult()
	{
	}
}
