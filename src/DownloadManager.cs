/*
 * Downloads queued files one at a time with UniRx's ObservableWWW and writes each to
 * UnityDir.dataPath plus its fileName. Both the success and the error callback call Next, so a
 * failed download or save is logged and the rest still run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UniRx;

/// <summary>
/// Downloads the queued files one after another into UnityDir.dataPath.
/// </summary>
public class DownloadManager
{
	public class DownloadData
	{
		public string fileName;
		public string url;

		public DownloadData( string fileName , string url )
		{
			this.fileName = fileName;
			this.url = url;
		}
	}

	private Queue<DownloadData> m_Queue = new Queue<DownloadData>();
	private Action m_OnDone;

	public void Add( DownloadData data )
	{
		m_Queue.Enqueue( data );
	}

	/// <summary>
	/// onDone is called once all are finished, failed ones included.
	/// </summary>
	public void Start( Action onDone )
	{
		m_OnDone = onDone;
		Next();
	}

	void Next()
	{
		if( m_Queue.Count == 0 ){
			// The callback is cleared before it runs, so a Start called from inside it keeps its
			// own onDone; Start on an empty queue calls onDone at once.
			Action done = m_OnDone;
			m_OnDone = null;
			if( done != null ){
				done();
			}
			return;
		}

		DownloadData data = m_Queue.Dequeue();
		ObservableWWW.GetAndGetBytes( data.url ).Subscribe(
			bytes =>
			{
				try {
					File.WriteAllBytes( UnityDir.dataPath + data.fileName , bytes );
				} catch( Exception e ){
					Debug.LogError( "Download save failed: " + data.fileName + " " + e.Message );
				}
				Next();
			},
			ex =>
			{
				Debug.LogError( "Download failed: " + data.url + " " + ex.Message );
				Next();
			});
	}
}
