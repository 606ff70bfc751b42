// Stand-in for the iOS Native plug-in's iCloud key-value store (global namespace: iCloudManager, iCloudData,
// ISN_Result, ISN_Error): an in-process store; requests are answered on the next frame, as the real store does
// asynchronously.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>An error reported by the native side.</summary>
public class ISN_Error
{
    public int Code { get; private set; }

    public string Description { get; private set; }
}

/// <summary>The outcome of a native call.</summary>
public class ISN_Result
{
    public ISN_Result(bool succeeded)
    {
        IsSucceeded = succeeded;
    }

    public bool IsSucceeded { get; private set; }

    public ISN_Error Error { get; private set; }
}

/// <summary>A value read from the store for a key.</summary>
public class iCloudData
{
    private readonly byte[] value;

    public iCloudData(string key, byte[] value)
    {
        this.key = key;
        this.value = value;
    }

    public string key { get; private set; }

    /// <summary>True when the store held nothing for the key.</summary>
    public bool IsEmpty { get { return value == null || value.Length == 0; } }

    public string stringValue { get { return value == null ? null : Encoding.UTF8.GetString(value); } }
}

/// <summary>The iCloud key-value store; one instance, made on first use.</summary>
public class iCloudManager : MonoBehaviour
{
    private static iCloudManager instance;
    private static readonly Dictionary<string, byte[]> store = new Dictionary<string, byte[]>();
    private readonly Queue<string> requests = new Queue<string>();
    private bool initialized;

    /// <summary>Raised once the store is ready (the first frame after the instance is made).</summary>
    public static event Action<ISN_Result> OnCloudInitAction;

    /// <summary>Raised with the value for each requested key.</summary>
    public static event Action<iCloudData> OnCloudDataReceivedAction;

    public static bool HasInstance { get { return instance != null; } }

    public static iCloudManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("iCloudManager").AddComponent<iCloudManager>();
            }
            return instance;
        }
    }

    public void setString(string key, string val)
    {
        store[key] = val == null ? null : Encoding.UTF8.GetBytes(val);
    }

    public void setData(string key, byte[] val)
    {
        store[key] = val;
    }

    /// <summary>Asks for the key's value; OnCloudDataReceivedAction brings it on the next frame.</summary>
    public void requestDataForKey(string key)
    {
        requests.Enqueue(key);
    }

    private void Update()
    {
        if (!initialized)
        {
            initialized = true;
            if (OnCloudInitAction != null) OnCloudInitAction(new ISN_Result(true));
        }
        while (requests.Count > 0)
        {
            string key = requests.Dequeue();
            byte[] value;
            store.TryGetValue(key, out value);
            if (OnCloudDataReceivedAction != null) OnCloudDataReceivedAction(new iCloudData(key, value));
        }
    }
}
