namespace CommonLibrary.actionhandlers
{
	/// <summary>
	/// Where an ActionHandler is in its life. Handlers name the same outcome in several ways, so
	/// each outcome is one value under all its names: Idle before the first trigger, RUNNING while
	/// update is still needed, COMPLETE on success (the list goes on), FAILED on failure (the list
	/// stops and OnFailure runs), and INVALID for a handler that acts only once.
	/// </summary>
	public enum HandlerState
	{
		Idle = 0,

		RUNNING = 1,
		HANDLING = 1,
		Starting = 1,
		STARTED = 1,
		Executing = 1,
		Blocking = 1,

		COMPLETE = 2,
		Done = 2,
		DONE = 2,
		IsFinal = 2,
		Finished = 2,
		FINISHED = 2,
		FINISHED_ALIVE = 2,
		STATE_COMPLETED = 2,
		HANDLER_STATE_COMPLETE = 2,
		PASSED = 2,

		FAILED = 3,
		Failed = 3,
		FINISHED_DEAD = 3,

		INVALID = 4,
	}
}
