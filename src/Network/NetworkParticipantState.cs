namespace BRIREVAN.Network
{
	/// <summary>
	/// Network particpant states.
	/// </summary>
	public enum NetworkParticipantState
	{
		/// <summary>
		/// Values rise from New to Ready in steps of 100, with Disconnected below Loading.
		/// </summary>
		New = 000,
		Disconnected = 100,
		Loading = 200,
		Syncing = 300,
		Waiting = 400,
		Ready = 500
	}
}
