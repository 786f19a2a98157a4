namespace CommonLibrary.scenes
{
	/// <summary>
	/// Keys under which the scene manager keeps thread tasks, so that a scene can watch a task
	/// another part of the game started (see SceneManager.addThreadTask).
	/// </summary>
	public enum ObservableTasks
	{
		HANDLER_TASK_LOAD_SAVE_FROM_MEMORY,
		HANDLER_TASK_ASSEMBLE_WORLD_MAP_MINI,
		HANDLER_TASK_LOAD_SAVE,
		HANDLER_TASK_LOAD_LAST_LOADED_SAVE,
		HANDLER_TASK_INIT_GALLERY,
		INITIALISE_SCENES,
		MapLoad,
		MapContentLoad,
		DynamicLightingLoad,
		LoadTransition,
		AsynchronousLoad
	}
}
