/*
 * Test component driven from the inspector: each ticked flag makes the next Update call one
 * PlayState overload on the agent and then clears itself, so each tick fires exactly once.
 */
using UnityEngine;

public class AniTest : MonoBehaviour
{
	public AniAgent _aniagnet;
	public bool _stopPlayBlend;
	public bool _playBlend;
	public bool _playBlend2;
	int frameCount;
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		frameCount++;
		if(_stopPlayBlend)
		{
			_aniagnet.PlayState("state",1,0,1);
			_stopPlayBlend=false;
		}
		if(_playBlend)
		{
			_aniagnet.PlayState(1,0,1);
			_playBlend=false;
		}
		if(_playBlend2)
		{
			_aniagnet.PlayState(2,0,1);
			_playBlend2=false;
		}
	}
}
