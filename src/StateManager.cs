/*
 * Persistent MonoBehaviour that owns one instance of each game state, keyed by type, and forwards
 * frame updates and string messages to the current one. Start registers seven states and enters
 * StateWelcome, and ChangeState always exits the current state before entering the next.
 */
using UnityEngine;



public class StateManager : MonoBehaviour
{

	private State mCurrentState;
	/// <summary>
	/// One shared instance per type, so a state keeps its fields between visits.
	/// </summary>
	private System.Collections.Generic.Dictionary<System.Type, State> mStateTable = new System.Collections.Generic.Dictionary<System.Type, State>();
	
	public AudioClip music;
	
	public Texture2D welcomeScreen;
	public Texture2D storyScreen;
	
	void Start ()
	{
		// Keeps the manager and its state table alive across scene loads such as the one
		// StateLevelVisualisation requests.
		DontDestroyOnLoad(gameObject);
				
		mStateTable.Add(typeof(StateWelcome), new StateWelcome());
		mStateTable.Add(typeof(StateLevelSelection), new StateLevelSelection());
		mStateTable.Add(typeof(StateEditor), new StateEditor());
		mStateTable.Add(typeof(StateGame), new StateGame());
		mStateTable.Add(typeof(StateScore), new StateScore());
		mStateTable.Add(typeof(StateStoryScreen), new StateStoryScreen());
		mStateTable.Add(typeof(StateLevelVisualisation), new StateLevelVisualisation());

		
		mCurrentState = mStateTable[typeof(StateWelcome)];
		mCurrentState.Enter(this);
	}
	
	public void ChangeState(System.Type state_type)
	{
		print (state_type.ToString());
		mCurrentState.Exit(this);
		// A type not registered in Start throws KeyNotFoundException here, after the old state has
		// already exited.
		mCurrentState = mStateTable[state_type];
		mCurrentState.Enter(this);
	}
	
	public void HandleMessage(string message)
	{
		// The state's true or false result is discarded.
		mCurrentState.HandleMessage(this, message);
	}
	
	// Update is called once per frame
	void Update ()
	{	
		mCurrentState.Update(this, Time.deltaTime);
	}
}
