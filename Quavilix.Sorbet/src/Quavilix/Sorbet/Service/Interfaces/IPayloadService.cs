/*
 * Converts payload strings to and from Logon and CheckpointTag objects, with one overload pair per
 * type.
 */
using Quavilix.Sorbet.Model;

namespace Quavilix.Sorbet.Service.Interfaces
{
    public interface IPayloadService
	{
		Logon GetLogon(string payload);
		CheckpointTag GetCheckpointTag(string payload);
		string GetPayload(Logon logon);
		string GetPayload(CheckpointTag checkpointTag);
	}
}
