/*
 * The two kinds of request: a plain HTTP call or a sprite download.
 */
namespace LittleRequester
{
    public enum LittleRequestType
    {
        HttpRequest,
        SpriteDownloadRequest,
    }
}
