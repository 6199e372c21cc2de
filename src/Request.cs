/*
 * Runs one HTTP request through Unity's WWW on a component that is set up with chained setters
 * before Start runs, and passes the result to typed callbacks stored as Delegate. Start assigns an
 * id and launches the ProcRequest coroutine. That coroutine checks reachability, builds a GET, a
 * POST form or a cached asset-bundle download, polls until done or timed out, then routes the
 * result by ResponseType. Failures go through ProcError, which maps the error text to an HttpError
 * and then asks onRetryConfirm, restarts ProcRequest, or reports onFailure and destroys the
 * component. Retry is how a caller answers onRetryConfirm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public struct LatencyInfo
{
	public string url;
	public int requestTime;
	public int requestTimeServer;
	public int latency;

	public override string ToString()
	{
		return string.Format( "{0},{1},{2},{3}", requestTime, requestTimeServer, latency, WWW.EscapeURL( url ) );
	}
}

public sealed class Request : MonoBehaviour
{
	public enum HttpMethod
	{
		Get,
		Post,
	}

	public enum ResponseType
	{
		AssetBundle,
		Byte,
		Texture,
		Text,
		Json,
	}

	/// <summary>
	/// ProcError parses the first three characters of an error string into these values; this class
	/// produces Offline itself when there is no network.
	/// </summary>
	public enum HttpError
	{
		Unknown,

		Offline				= 1,
		Maintenance			= 2,
		Unauthorized		= 401,
		Forbidden			= 403,
		RequestTimeout		= 408,
		InternalServerError	= 500,
		ServiceUnavailable	= 503,
	}

	/// <summary>
	/// Timeouts are seconds of Time.realtimeSinceStartup; asset bundles get longer ones, and font
	/// bundles the longest.
	/// </summary>
	private const float TIME_OUT = 37f;
	private const float TIME_OUT_BUNDLE = 87f;
	private const float TIME_OUT_FONT_BUNDLE = 120f;

	private int reqId;

	private int reqTimeUTC;
	private float reqTime;
	/// <summary>
	/// A value of -1 means no limit.
	/// </summary>
	private int retryLimit = 3;

	/// <summary>
	/// post method used formData.
	/// get method used url plus query.
	/// </summary>
	private HttpMethod method;
	private bool secure;
	private ResponseType responseType;
	private string url;
	private WWWForm formData;
	private int cache;
	private bool isFontBundle;

	private UnityEngine.WWW www;

	/// <summary>
	/// Stored untyped and cast at each call: retry confirm to Action&lt;Request&gt;, failure to
	/// Action&lt;HttpError&gt;, success to the type matching ResponseType, so a callback registered
	/// with another T throws InvalidCastException.
	/// </summary>
	private Delegate onRetryConfirm;
	private Delegate onFailure;
	private Delegate onSuccess;

	private bool success;

    /// <summary>
    /// Counter shared by all requests: ids run 1 to 1000, then 1001 wraps to 0, so ids repeat.
    /// </summary>
    private static int REQ_ID = 0;
    public static int getLastRequestID(){
        return REQ_ID;
    }
	public int retryCount { get; private set; }

    /// <summary>
    /// Stops the coroutine by name, which works because it was started by name; only this component
    /// is destroyed, not its GameObject.
    /// </summary>
    public void Kill()
    {
		StopCoroutine("ProcRequest");

		if (null != www)
		{
			www.Dispose();
		}
		www = null;
				
		onRetryConfirm = null;
		onFailure = null;
		onSuccess = null;

		GameObject.Destroy( this );
	}

	/// <summary>
	/// Every setter must be applied before Unity calls Start, because the request begins here.
	/// </summary>
	private void Start()
	{
		REQ_ID++;
		if ( REQ_ID > 1000 ) REQ_ID = 0;

		reqId = REQ_ID;

		retryCount = 0;
		StartCoroutine( "ProcRequest" );
	}

	private IEnumerator ProcRequest()
	{
		// Increments on every attempt, including retries started through Retry or ProcError,
		// and those rejected below.
		retryCount++;

		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			ProcError( "www.text", string.Format( "{0}", ( int )HttpError.Offline ) );
			yield return null;
		}

        // Rejects the URL only when both checks hold, for example "abc"; a 12-character string
        // without "http" still passes.
        if (!url.StartsWith("http") && url.Length < 10){
            ProcError( "url", string.Format( "{0}", 0 ) );
            yield return null;
        }

		// Besides picking the longest timeout, this flag makes ProcError skip every retry path.
		isFontBundle = ( url.IndexOf( "/font/" ) > -1 ) ? true : false;

		reqTimeUTC = TimeUtil.GetTimeStamp();
		reqTime = Time.realtimeSinceStartup;

		// Example: an asset-bundle URL containing "/font/" times out 120 s from now, any other
		// bundle 87 s, and every other response type 37 s.
		float reqTimeout = Time.realtimeSinceStartup + ( ( responseType == ResponseType.AssetBundle )
			? ( ( ( isFontBundle ) ? TIME_OUT_FONT_BUNDLE : TIME_OUT_BUNDLE ) ) : TIME_OUT );

		// The form created here stays on the instance, so retries send the same form.
		if( HttpMethod.Post == method && null == formData )
		{
			formData = new WWWForm();
			formData.AddField( "_now", DateTime.UtcNow.ToString() );
		}

		// A retry's earlier WWW, left by a timeout or an error, is released before the new one.
		if( null != www )
			www.Dispose();

		if( ResponseType.AssetBundle == responseType )
		{	
			while( false == Caching.ready )
				yield return null;

			www = WWW.LoadFromCacheOrDownload( url, cache );
		}
		else if( null != formData )
		{	
			// The form survives retries and AddField appends, so the ZRI field with the request id
			// is added on the first attempt only.
			if( retryCount == 1 )
				formData.AddField( "ZRI", reqId );

            www = new WWW( url, formData );
        }
		else
		{
            www = new WWW( url );
		}
        
		// Polls once per frame; a timeout or lost reachability hands the failure to ProcError and
		// leaves the loop.
		while( false == www.isDone )
		{
			if( reqTimeout < Time.realtimeSinceStartup )
			{
				ProcError( string.Empty, string.Format( "{0}", ( int )HttpError.RequestTimeout ) );
				break;
			}

			if( Application.internetReachability == NetworkReachability.NotReachable )
			{
				ProcError( string.Empty, string.Format( "{0}", ( int )HttpError.Offline ) );
				break;
			}

			yield return CoroutineUtil.waitForEndOfFrame;
        }

		yield return CoroutineUtil.waitForEndOfFrame;


		if( false == string.IsNullOrEmpty( www.error ) )		
		{
			ProcError( ( ResponseType.AssetBundle == responseType ) ? string.Empty : www.text, www.error );
			// ProcError may have started a retry that now owns www, so this attempt ends here.
			yield break;
		}
		else
		{
			switch( responseType )
			{
				case ResponseType.AssetBundle:	ProcResponseAssetBundle( www.assetBundle );	break;
				case ResponseType.Byte:			ProcResponseByte( www.bytes );				break;
				case ResponseType.Texture:		ProcResponseTexture( www.texture );			break;
				case ResponseType.Text:
                    if (string.IsNullOrEmpty(www.text))
                    {
                        ProcError(www.text, www.error);
                        yield break;
                    }
                    
                    ProcResponseText( www.text.Trim() );		
                    break;

				// JSON 응답은 다시 파싱한다.
				case ResponseType.Json:
					if (string.IsNullOrEmpty(www.text))
					{
                        ProcError(www.text, www.error);
						yield break;
					}

                    // In secure mode the trimmed body goes through ConvertUtil.Decode before the
                    // JSON checks.
                    string response = secure ? ConvertUtil.Decode(www.text.Trim()) : www.text.Trim();
                    
					// A body that is not a JSON object is treated as a parse error, not a transport
					// error, and is never retried.
					if( false == response.StartsWith( "{" ) && false == response.StartsWith( "[" ) )
					{
						ProcParseError( response );
						break;
					}

                    // MiniJSON returns a List for a top-level array, so the cast yields null and a
                    // body starting with "[" also ends in ProcParseError.
                    Dictionary<string, object> json = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
					if( null == json )
					{
						ProcParseError( response );
						break;
					}
                                        
                    yield return CoroutineUtil.waitForEndOfFrame;
                    
                    ProcResponseJson( json );
					break;
			}
        }

		// On the parse-error path LazyDestroy is already pending and success stays false, so
		// destruction is left to it.
		www.Dispose();
		www = null;

		// success is set by every ProcResponse method, even when a JSON "error" key led to
		// onFailure.
		if( success )
		{
			onRetryConfirm = null;
			onFailure = null;
			onSuccess = null;

			GameObject.Destroy( this );
		}
	}

	public Request SetRetryLimit( int _retryLimit )
	{
		retryLimit = _retryLimit;
		return this;
	}

	public Request SetHttpMethod( HttpMethod _method )
	{
		method = _method;
		return this;
	}

	public Request SetSecureMode( bool _secure )
	{
		secure = _secure;
		return this;
	}

	public Request SetResponseType( ResponseType _responseType )
	{
		responseType = _responseType;
		return this;
	}

	public Request SetUrl( string _url )
	{
        url = _url;
		return this;
	}

    public Request SetFormData(WWWForm _formData)
	{
        formData = _formData;
		// A non-null form switches the method to Post; a null form leaves the method as it was.
		if( null != formData )
		{
			method = HttpMethod.Post;
		}
		return this;
	}

    public Request SetCacheVersion( int _version )
	{
		cache = _version;
		return this;
	}

	public Request SetRetryConfirmCallback<T>( Action<T> _onRetryConfirm )
	{
		onRetryConfirm = _onRetryConfirm;
		return this;
	}

	public Request SetFailureCallback<T>( Action<T> _onFailure )
	{
		onFailure = _onFailure;
		return this;
	}

	public Request SetSuccessCallback<T>( Action<T> _onSuccess )
	{
		onSuccess = _onSuccess;
		return this;
	}

	public HttpError error { get; private set; }
	public string errorDescription { get; private set; }

	/// <summary>
	/// Called by the onRetryConfirm handler: true restarts ProcRequest, which increments retryCount
	/// again, and false reports the stored error and destroys the component.
	/// </summary>
	public void Retry( bool _retry )
	{
		if( _retry )
		{
			// 재시도 이전에 텔레메트리 적용
			if( null != formData && error == HttpError.RequestTimeout )
			{
				// After a first-attempt timeout only, three fields carrying that attempt's start
				// times are appended; ProcRequest then overwrites reqTime and reqTimeUTC.
				if( 1 == retryCount )
				{
                    formData.AddField( "FZE", 1 );
                    formData.AddField( "FZERT", reqTime.ToString() );
                    formData.AddField( "FZEUT", reqTimeUTC.ToString() );
				}
			}

			StartCoroutine( "ProcRequest" );
		}
		else
		{
			if( null != onFailure )
			{
				( ( Action<HttpError> )onFailure )( error );
			}

			StartCoroutine( LazyDestroy() );
		}
	}

	/// <summary>
	/// Waits one frame so the failing call finishes before the component is destroyed.
	/// </summary>
	private IEnumerator LazyDestroy()
	{
		yield return CoroutineUtil.waitForEndOfFrame;

		if( null != www )
		{
			www.Dispose();
		}
		www = null;

		onRetryConfirm = null;
		onFailure = null;
		onSuccess = null;

		GameObject.Destroy( this );
	}

	private void ProcError( string _response, string _error )
	{
		Debug.LogWarning( string.Format( "[QUALETRO::Request] {0}(id={1}):: url = {2}", "ProcError", reqId, this.url ) );

		StopCoroutine( "ProcRequest" );

		// An empty error becomes "0", which parses to Unknown.
		if( string.IsNullOrEmpty( _error ) )
			_error = "0";

		_error = _error.Trim();
		errorDescription = _error;

		// Only the first three characters count: "503 Service Unavailable" gives
		// ServiceUnavailable, "404 Not Found" parses to 404, which is not defined and so becomes
		// InternalServerError, and non-numeric text also becomes InternalServerError.
		if( 3 < _error.Length )
		{
			_error = _error.Substring( 0, 3 );
		}

		error = HttpError.Unknown;
		int err;

		if( int.TryParse( _error, out err ) )
		{
			error = ( HttpError )( int )Enum.Parse( typeof( HttpError ), err.ToString() );

			if( false == Enum.IsDefined( typeof( HttpError ), error ) )
			{
				error = HttpError.InternalServerError;
			}
		}
		else
		{
			error = HttpError.InternalServerError;
		}

		if (!isFontBundle) 
		{
			// With a confirm callback, Offline and RequestTimeout always ask, whatever retryLimit
			// says.
			if( error == HttpError.Offline || error == HttpError.RequestTimeout )
			{
				if( null != onRetryConfirm )
				{
					( ( Action<Request> )onRetryConfirm )( this );
					return;
				}
			}

			// 401 and 403 are never retried. With a limit of 3, failures on attempts 1 and 2 retry
			// and a failure on attempt 3 reaches onFailure.
			if( error != HttpError.Unauthorized && error != HttpError.Forbidden )
			{
				if( -1 == retryLimit || retryCount < retryLimit )
				{
					if( null != onRetryConfirm )
					{
						( ( Action<Request> )onRetryConfirm )( this );
					}
					else
					{
						StartCoroutine( "ProcRequest" );
					}

					return;
				}
			}
		}

		if( null != onFailure )
		{
			( ( Action<HttpError> )onFailure )( error );
		}
		
		StartCoroutine( LazyDestroy() );
	}

	/// <summary>
	/// Reports InternalServerError without retrying.
	/// </summary>
	private void ProcParseError( string _response )
	{
		Debug.LogWarning( string.Format( "[QUALETRO::Request] {0}(id={1}):: url = {2}", "ProcParseError", reqId, this.url ) );

		if( null != onFailure )
		{
			( ( Action<HttpError> )onFailure )( HttpError.InternalServerError );
		}

		StartCoroutine( LazyDestroy() );
	}

	private void ProcResponseAssetBundle( AssetBundle _response )
	{
		success = true;
		RequestManager.AddLatency( url, reqTimeUTC, ( Time.realtimeSinceStartup - reqTime ), 0 );

		// With no success callback, the bundle is unloaded together with its loaded objects.
		if( null == onSuccess )
		{
			_response.Unload( true );
			_response = null;
		}
		else
		{
			( ( Action<AssetBundle> )onSuccess )( _response );
			_response = null;
		}
	}

	private void ProcResponseByte( byte[] _response )
	{
		success = true;
		RequestManager.AddLatency( url, reqTimeUTC, ( Time.realtimeSinceStartup - reqTime ), 0 );

		if( null == onSuccess )
			return;

		( ( Action<byte[]> )onSuccess )( _response );
	}

	private void ProcResponseTexture( Texture2D _response )
	{
		success = true;
		RequestManager.AddLatency( url, reqTimeUTC, ( Time.realtimeSinceStartup - reqTime ), 0 );

		if( null == onSuccess )
			return;

		( ( Action<Texture2D> )onSuccess )( _response );
	}

	private void ProcResponseText( string _response )
	{
		success = true;
		RequestManager.AddLatency( url, reqTimeUTC, ( Time.realtimeSinceStartup - reqTime ), 0 );

		if( null == onSuccess )
			return;

		( ( Action<string> )onSuccess )( _response );
	}


	private void ProcResponseJson( Dictionary<string, object> _response )
	{
		success = true;

		if( _response.Has( "_tm" ) )
		{
			// A "_tm" value is passed as the server time; int.Parse throws if it is not an
			// integer.
			RequestManager.AddLatency( url, reqTimeUTC, ( Time.realtimeSinceStartup - reqTime ), int.Parse( _response[ "_tm" ].ToString() ) );
		}
		else
		{
			RequestManager.AddLatency( url, reqTimeUTC, ( Time.realtimeSinceStartup - reqTime ), 0 );
		}

		// A JSON "error" key reports failure instead of success: "1" gives Unauthorized and any
		// other value gives InternalServerError.
		if( _response.Has( "error" ) )
		{
			if( null != onFailure )
			{
				if( _response[ "error" ].ToString() == "1" )
				{
					( ( Action<HttpError> )onFailure )( HttpError.Unauthorized );
				}
				else
				{
					( ( Action<HttpError> )onFailure )( HttpError.InternalServerError );
				}
			}
		}
		else
		{
			if( null != onSuccess )
			{
				( ( Action<Dictionary<string, object>> )onSuccess )( _response );
			}
		}
	}
}
