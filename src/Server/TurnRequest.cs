/*
 * Sends queued server requests one at a time. A fixed-frame tick registered with FrameCreator
 * starts a send every MaxTimeWait ticks when nothing is in flight. The request goes through a
 * SenderRequest component on a GameObject under "EnterPoint". On success the head request gets its
 * result, is invoked and leaves the queue. After five failures in a row the error handler is
 * called and the whole queue is parked in _errorList until AddErrorRequests puts it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using App.Core.FrameManager;
using App.Core.GameObjectManager;

namespace App.Server
{
    public class TurnRequest
    {
        Request _currentRequest;

        List<Request> _list = new List<Request>();

        List<Request> _errorList = new List<Request>();

        Action<object> _errorResponse;

        SenderRequest _sender;

        /// <summary>
        /// EnterFrame calls between send attempts; at 60, a request can start at most once every 60
        /// fixed ticks.
        /// </summary>
        int MaxTimeWait = 60;

        /// <summary>
        /// Failures in a row; a successful response resets it to zero.
        /// </summary>
        int _countErrors = 0;

        int CurrTimeWait = 0;

        GameObject _object;

        GameObject _parent;

        string ParentName = "EnterPoint";

        string ObjectName = "ServerRequestCreator";

        string ServerPath = "";

        public TurnRequest(string serverPath)
        {
            FrameCreator.AddFixed(EnterFrame);
            this.ServerPath = serverPath;
            _parent = GameObject.Find(ParentName);
            _object = new GameObject(ObjectName);
            GOManager.SetParent(_parent, _object, true);

            if (_object != null)
            {
                _sender = _object.AddComponent<SenderRequest>();
            }
        }

        public void Add(Request request)
        {
            _list.Add(request);
        }

        /// <summary>
        /// Gives each parked request a new Qid counting up from qid and replaces its "sid" only if
        /// it already has one. It then appends the requests to the send queue and returns the next
        /// unused id. With qid 10 and three parked requests they get 10, 11 and 12, and 13 is
        /// returned. With none parked, qid comes back unchanged.
        /// </summary>
        public int AddErrorRequests(int qid, string sid)
        {
            int queryId = qid;

            if (_errorList != null && _errorList.Count > 0)
            {
                foreach (var request in _errorList)
                {
                    request.Qid = queryId;
                    if (request.Data.ContainsKey("sid"))
                    {
                        request.Data["sid"] = sid;
                    }
       
                    queryId++;

                    _list.Add(request);
                }

                // The parked list is emptied so the same requests are not queued twice.
                _errorList = new List<Request>();
            }
            return queryId;
        }

        public void SetErrorResponse(Action<object> response)
        {
            _errorResponse = response;
        }

        public void EnterFrame()
        {
            
            CurrTimeWait ++;
            if (CurrTimeWait < MaxTimeWait)
            {
                return;
            }
            CurrTimeWait = 0;

            // _currentRequest stays set while a response is pending, so only one request is ever
            // in flight.
            if (_currentRequest == null && _list.Count > 0)
            {
                Send();
            }
        }

        void Send()
        {
            // While the error is fatal nothing is sent, and the queue is kept.
            if(Errors.Error.IsFatal())
            {
                return;
            }

            // The head stays in _list until it succeeds, so each retry resends the same request.
            _currentRequest = _list[0];
            var www = new WWW(ServerPath, _currentRequest.GetDataForm());
            
            if (_sender != null)
            {
                _sender.Send(www, CompleteRequest);
            }
        }

        void CompleteRequest(WWW www)
        {
            if(www.error == null)
            {
                _currentRequest.Result = www.text;
                _currentRequest.Invoke();
                _list.Remove(_currentRequest);
                _currentRequest = null;
                _countErrors = 0;
            }
            else
            {
                _countErrors ++;
                // For failures one to four, clearing _currentRequest lets the next 60-tick step
                // resend the head.
                if(_countErrors < 5)
                {
                    _currentRequest = null;
                }
                else
                {
                    if (_errorResponse != null)
                    {
                        _errorResponse(www.error);
                    }
                    
                    // _countErrors is not reset here, so one more failure after this reports
                    // again.
                    _errorList = _list;
                    _list = new List<Request>();
                    _currentRequest = null;
                }
            }
        }

        /// <summary>
        /// Adds the request to the parked list, not the send queue; a null request is ignored.
        /// </summary>
        public void AddRequestWithError(Request request)
        {
            if (request == null)
            {
                return;
            }
            Debug.Log("AddRequestWithError " + request.Destination);
            _errorList.Add(request);
        }

        /// <summary>
        /// Pending requests are dropped without being invoked; a request already in flight still
        /// completes.
        /// </summary>
        public void NewSession()
        {
            _list = new List<Request>();
        }
    }
}
