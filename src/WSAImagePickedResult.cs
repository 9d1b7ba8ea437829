/// <summary>
/// An empty type that declares no fields or methods.
/// </summary>
public class WSAImagePickedResult
{
}
