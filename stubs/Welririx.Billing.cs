// Stand-in for Welririx.Billing: the account class component.
using Welririx.Core.Business;


namespace Welririx.Billing
{
	public interface IClass : IBusinessComponent
	{
	}

	/// <summary>
	/// Account class; codes in App_Data/Class.txt.
	/// </summary>
	public class Class : BusinessComponent, IClass
	{
	}
}
