namespace Webbit
{
    /// <summary>Marks the Webbit module's assembly for the container's registration scan.</summary>
    public class App
    {
    }
}
