using System.Collections;

/// <summary>
/// 단일 태스크.
/// </summary>
public class Task
{
	/// <summary>
	/// 태스크 종료 핸들러.
	/// </summary>
	public delegate void FinishedHandler(bool manual);

	/// <summary>
	/// 태스크 종료 이벤트.
	/// </summary>
	public event FinishedHandler Finished;

	/// <summary>
	/// 태스크 객체.
	/// </summary>
	private TaskManager.TaskState task;

	/// <summary>
	/// 실행 중인지 여부.
	/// </summary>
	public bool Running
	{
		get { return task.Running; }
	}

	/// <summary>
	/// 멈추었는지 여부.
	/// </summary>
	public bool Paused
	{
		get { return task.Paused; }
	}

	/// <summary>
	/// Wraps a TaskManager.TaskState; the one-argument constructor starts the task immediately.
	/// </summary>
	public Task(IEnumerator c, bool autoStart)
	{
		Init( c, autoStart );
	}

	public Task(IEnumerator c)
	{
		Init( c, true );
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	private void Init(IEnumerator c, bool autoStart)
	{
		task = TaskManager.CreateTask( c );
		// Subscribed before Start, so a finish raised during Start still reaches Finished.
		task.Finished += new TaskManager.TaskState.FinishedHandler( TaskFinished );

		if( autoStart == true )
		{
			Start();
		}
	}

	/// <summary>
	/// 시작.
	/// </summary>
	public void Start()
	{
		task.Start();
	}

	/// <summary>
	/// 멈춤.
	/// </summary>
	public void Stop()
	{
		task.Stop();
	}

	/// <summary>
	/// 일시 정지.
	/// </summary>
	public void Pause()
	{
		task.Pause();
	}

	/// <summary>
	/// 일시 정지 해제.
	/// </summary>
	public void Unpause()
	{
		task.Unpause();
	}

	/// <summary>
	/// 태스크가 종료됐을 때.
	/// </summary>
	private void TaskFinished(bool manual)
	{
		// manual is passed through unchanged from the task state.
		if( Finished != null )
		{
			Finished( manual );
		}
	}
}
