/*
 * Result codes for a social sharing call: success, not available, or error.
 */
namespace SWorker
{
	public enum SocialWorkerResult
	{
		Success,
		NotAvailable,
		Error
	}

}; // namespace SWorker
