/// <summary>
/// Grade keys of the Belvilia store listing (the test scenes' purchases): the same keys, purchase
/// flow and server calls as zzm_IAP under the com.belvilia product ids.
/// </summary>
public class belvilia_IAP : zzm_IAP
{
    protected override string ONE_YEAR_KEY_PER_GRADE { get { return "com.belvilia.oneyearkeypergrade"; } }
    protected override string MASTER_KEY { get { return "com.belvilia.oneyearmasterkey"; } }
}
