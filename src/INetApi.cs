/*
 * Contract for registering a NetworkControl request together with its success and error callbacks.
 */
using System;
using Core.Network;
using UnityEngine;
using APIDefine;
using common;

public interface INetApi
{
    void Add(NetworkControl net, Action<System.Object> SuccessCallBack, Action ErrorCallBack);
}
