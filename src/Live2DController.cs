/*
 * Wraps the LAppLive2DManager singleton. Each model setter returns early unless at least one model
 * is loaded. Update forwards left-mouse press, move and release to the manager's touch handlers.
 * Start applies a default expression and a random motion from the idle group, and AreMotionsQueued
 * reads the model proxy's motion queue.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Live2DController : MonoBehaviour
{
	private float   _lastX = 0f;
	private	float   _lastY = 0f;

	public static bool 		  AreMotionsQueued
	{
		get
		{
			var model = Singleton<LAppModelProxy>.Instance.GetModel();

			if( model == null )
				return false;
			
			return model.motionQueue.Count > 0;
		}
	}

    void Start()
	{
		if(IsLive2DSetup())
		{
			SetModel("F00.exp.json", "IDLE");
		}
	}

    public bool IsLive2DSetup()
    {
        if (LAppLive2DManager.Instance == null || LAppLive2DManager.Instance.GetModels == null || LAppLive2DManager.Instance.GetModels.Count == 0)
            return false;

        return true;
    }

	public void SetModelMotion( string motion, int priority = 3 )
	{
		if(!IsLive2DSetup())
			return;

		// Starts index 0 of the named motion group, with priority 3 unless given.
		LAppLive2DManager.Instance.StartMotion( motion, 0, priority );
	}

	public void SetModelExpression( string expression, int atlasIndex = -1 ) 
	{
		if(!IsLive2DSetup())
			return;
		LAppLive2DManager.Instance.SetExpression( expression );
	}

	public void SetModel( string expression, string motion, int atlasIndex = -1 ) 
	{
		if(!IsLive2DSetup())
			return;

		LAppLive2DManager.Instance.SetExpression( expression );
		LAppLive2DManager.Instance.StartRandomMotion( motion, 3 );
    }

	void Update()
	{
        if (Input.GetMouseButtonDown(0))
		{
			_lastX = Input.mousePosition.x;
			_lastY = Input.mousePosition.y;
			LAppLive2DManager.Instance.TouchesBegan(Input.mousePosition);
		}
		else if (Input.GetMouseButton(0))
		{
			// A move is forwarded only when the pointer has shifted since the last forwarded
			// point, so holding the button still sends no repeated TouchesMoved.
			if (_lastX == Input.mousePosition.x && _lastY == Input.mousePosition.y)	return;
			_lastX = Input.mousePosition.x;
			_lastY = Input.mousePosition.y;
		    LAppLive2DManager.Instance.TouchesMoved(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			_lastX = -1f;
			_lastY = -1f;
			LAppLive2DManager.Instance.TouchesEnded(Input.mousePosition);
		}
	}
}
