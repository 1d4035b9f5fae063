/*
 * Carries a request's outcome: the address, a success flag and the request type, plus body text
 * for HTTP requests or a sprite for downloads.
 */
using UnityEngine;

namespace LittleRequester
{
    public class LittleResponse
    {
        public string address;
        public string data;
        public Sprite sprite;
        public bool result;

        public LittleRequestType requestType;
    }
}
