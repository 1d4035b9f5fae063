/*
 * Holds a request's target address, its optional body text, and the receiver told of the result.
 */
using UnityEngine;

namespace LittleRequester
{
    public class LittleRequest
    {
        public string address;
        public string data;

        public ILittleReceiver sender;
    }
}
