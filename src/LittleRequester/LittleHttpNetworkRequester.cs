/*
 * Sends POST requests with JSON bodies and downloads images as sprites, running each as a
 * coroutine on this component. SendRequest and DownloadSprite start the work and return at once.
 * When the transfer ends, a LittleResponse is filled with the address, the request type and a
 * success flag, then handed to the request's sender through OnMessageReceived. A null sender means
 * the result is dropped. Because both kinds of reply reach the same callback, a receiver tells
 * them apart by requestType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using System;

namespace LittleRequester
{
    public class LittleHttpNetworkRequester : Singleton<LittleHttpNetworkRequester>
    {        
        public void SendRequest(LittleRequest request)
        {
            StartCoroutine(SendRequestEnumerator(request));
        }

        /// <summary>
        /// The sender is called on a later frame, after the transfer completes, not within the
        /// SendRequest call.
        /// </summary>
        IEnumerator SendRequestEnumerator(LittleRequest request)
        {
            var webRequest = CreateWebRequest(request.address, request.data);

            // Suspends until the request completes, fails, or reaches the five-second timeout.
            yield return webRequest.SendWebRequest();

            // The response is read before Dispose, which releases the download handler whose text
            // it copies.
            var response = CreateResponseFromWebRequest(webRequest);
            webRequest.Dispose();

            SendReceivedMessage(request.sender, response);
        }        

        protected LittleResponse CreateResponseFromWebRequest(UnityWebRequest webRequest)
        {
            var response = new LittleResponse();
            response.address = webRequest.url;
            response.requestType = LittleRequestType.HttpRequest;

            // An HTTP error status or a network failure sets result to false and leaves data null.
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                response.result = false;
            }
            else
            {
                response.result = true;
                response.data = webRequest.downloadHandler.text;
            }

            return response;
        }        

        protected void SendReceivedMessage(ILittleReceiver receiver, LittleResponse response)
        {
            if (receiver != null)
            {
                receiver.OnMessageReceived(response);
            }
        }

        /// <summary>
        /// Every request is a POST with a JSON content type, whatever its body.
        /// </summary>
        private UnityWebRequest CreateWebRequest(string url, string data = "")
        {
            UnityWebRequest webRequest = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST)
            {                
                uploadHandler = new UploadHandlerRaw(CreateBodyData(data)),
                downloadHandler = new DownloadHandlerBuffer()
            };

            webRequest.SetRequestHeader("Content-Type", "application/json");

            // The timeout is in seconds, so a request still running after 5 seconds is aborted and
            // reported as failed.
            webRequest.timeout = 5;

            return webRequest;
        }

        private byte[] CreateBodyData(string data)
        {
            byte[] bodyData;
            // A null or empty body becomes a single zero byte, not an empty array.
            if ((data == null) || (data.Length == 0))
            {
                bodyData = new byte[1];
            }
            else
            {
                bodyData = Encoding.UTF8.GetBytes(data);
            }

            return bodyData;
        }
        #region download sprite

        public void DownloadSprite(LittleRequest request)
        {
            StartCoroutine(DownloadSpriteEnumerator(request));
        }

        protected IEnumerator DownloadSpriteEnumerator(LittleRequest request)
        {
            Texture2D resultTexture = null;

            // The WWW object is disposed at the end of the using block, after its texture has been
            // read. A failed download leaves resultTexture null.
            using (WWW www = new WWW(request.address))
            {
                yield return www;

                // An empty error string marks success, and only then is the texture taken.
                if (string.IsNullOrEmpty(www.error))
                {
                    resultTexture = www.texture;
                }
            }

            var response = CreateSpriteDownloadResponse(request, resultTexture);

            SendReceivedMessage(request.sender, response);
        }

        protected LittleResponse CreateSpriteDownloadResponse(LittleRequest request, Texture2D resultTexture)
        {
            var response = new LittleResponse();
            response.address = request.address;
            response.requestType = LittleRequestType.SpriteDownloadRequest;

            if (resultTexture != null)
            {
                response.result = true;
                // The sprite covers the whole texture with its pivot at the centre, so a 256x128
                // texture gives a 256x128 rect pivoted at (0.5, 0.5).
                response.sprite = Sprite.Create(resultTexture, new Rect(0f, 0f, resultTexture.width, resultTexture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                response.result = false;
            }

            return response;
        }

        #endregion

        /// <summary>
        /// Prefixes messages with the requester name when writing to the Unity log, and falls back
        /// to a fixed message if building the text throws.
        /// </summary>
        private void ServerLog(object toShow)
        {
            try
            {
                Debug.Log("LittleServerRequester: " + toShow);
            }
            catch
            {
                Debug.Log("LittleServerRequester: " + "Unnow error occurred");
            }
        }
    }

}
