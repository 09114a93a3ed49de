/*
 * Caches every "stage" record from the NCMB data store, keyed by its "no" field, and serves play
 * counts and clear percentages from that cache. The query runs once in Start and fills the
 * dictionary in its callback. Until that callback returns, the getters report 0 and AddPlay and
 * AddClear do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using NCMB;
using Parse;

public class StageDatabase : Singleton< StageDatabase >
{
	private Dictionary< int, NCMBObject > _Dict = new Dictionary< int, NCMBObject >();

	void Awake () 
	{
		DontDestroyOnLoad( gameObject );
	}

	void Start()
	{
		GetFetchAll();
	}

	void Update ()
	{
	}

	/// 全件取得.
	private void GetFetchAll()
	{
		_Dict.Clear();

		// クエリー作成.
		NCMBQuery< NCMBObject > query = new NCMBQuery< NCMBObject >( "stage" );
		query.FindAsync( ( List< NCMBObject > objlist, NCMBException e ) =>
		{
		    if( e == null )
	    	{
				foreach( var obj in objlist )
				{
					// Dictionary.Add throws on a repeated key, so each stage number must appear in
					// one record only.
					_Dict.Add( Convert.ToInt32( obj[ "no" ] ), obj );
				}
			}
			
		});
	}

	public int GetPlayTotal( int no )
	{
		int play = 0;

		if( _Dict.Count > 0 )
		{
			if( _Dict.ContainsKey( no ) )
			{
				play = Convert.ToInt32( _Dict[ no ][ "play" ] );
			}
		}

		return play;
	}

	public float GetClearRate( int no )
	{
		float clearRate = 0.0f;

		if( _Dict.Count > 0 )
		{
			if( _Dict.ContainsKey( no ) )
			{
				int play = Convert.ToInt32( _Dict[ no ][ "play" ] );
				int clear = Convert.ToInt32( _Dict[ no ][ "clear" ] );

				if( play > 0 )
				{
					// Percentage of plays that were cleared; for example, 10 clears in 40 plays
					// gives 25. With zero plays the rate stays 0 instead of dividing.
					clearRate = (float) clear / (float) play * 100.0f;
				}
			}
		}

		return clearRate;
	}

	public void AddPlay( int no )
	{
		if( _Dict.Count == 0 )
		{
			return;
		}

		if( _Dict.ContainsKey( no ) )
		{
			// Increments the local copy, saves it, then once saved fetches to pick up counts from
			// other players.
			_Dict[ no ].Increment( "play" );
			_Dict[ no ].SaveAsync( ( NCMBException e ) => _Dict[ no ].FetchAsync() );
		}
	}

	public void AddClear( int no )
	{
		if( _Dict.Count == 0 )
		{
			return;
		}

		if( _Dict.ContainsKey( no ) )
		{
			_Dict[ no ].Increment( "clear" );
			_Dict[ no ].SaveAsync( ( NCMBException e ) => _Dict[ no ].FetchAsync() );
		}
	}

}
