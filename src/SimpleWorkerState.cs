/// <summary>
/// Pairs a fixed argument with a lock-guarded result slot for a worker; IsDone turns true once
/// Result is non-null, so a value-type TResult reads as done immediately.
/// </summary>
public class SimpleWorkerState<TArgument,TResult>
{
	private readonly TArgument argument;
	private TResult result;
	
	private readonly object locker = new object();
	
	public SimpleWorkerState(TArgument argument)
	{
		this.argument = argument;
	}
	
	public TArgument Argument 
	{
		get 
		{ 
			return argument; 
		}
	}
	
	public TResult Result 
	{
		get
		{
			lock(locker)
			{
				return result;
			}
		}

		set
		{
			lock(locker)
			{
				result = value;
			}
		}
	}
	
	public bool IsDone
	{	
		get
		{
			lock(locker)
			{	
				return result != null;
			}
		}
	}
}
