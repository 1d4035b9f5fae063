/*
 * Implemented by objects that receive a LittleResponse when a request finishes.
 */
namespace LittleRequester
{
    public interface ILittleReceiver
    {
        void OnMessageReceived(LittleResponse response);
    }
}
