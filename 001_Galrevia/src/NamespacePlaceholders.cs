// Namespaces that scripts import but from which they call nothing. C# can't declare an empty
// namespace, so each holds one internal placeholder type; none is used.

namespace ADVance.MakingGames
{
    // Imported by P15_TTClockManager and P15_TTClockScript.
    internal static class NamespacePlaceholder { }
}

namespace ADVance.Common.UI
{
    // Imported by P15_TTClockManager and P15_TTClockScript.
    internal static class NamespacePlaceholder { }
}

namespace ParseJsonTest
{
    // Imported by JsonResponsePlanetQuestionsP146, ResponseQuestionsP169 and P15_DigitalGameManager.
    internal static class NamespacePlaceholder { }
}

namespace PelvivelAssetBundle
{
    // Imported by AnimatedLessonAssetBundleManager and AnimatedLessonMenuAssetBundle.
    internal static class NamespacePlaceholder { }
}

namespace GameData
{
    // Imported by B2C_API_URL.
    internal static class NamespacePlaceholder { }
}

namespace com.alnovia.app
{
    // Imported by UserInformationWindow.
    internal static class NamespacePlaceholder { }
}

namespace IPFCustomTableView
{
    // Imported by UserInformationWindow.
    internal static class NamespacePlaceholder { }
}

namespace Excellence.ZapZapMath
{
    // Imported by GameManager_SpaceHighway.
    internal static class NamespacePlaceholder { }
}

namespace ZapZapMathPlus
{
    // Imported by GameManager_TileConstructions.
    internal static class NamespacePlaceholder { }
}

namespace CaptainCoordinate.Manager
{
    // Imported by DraggablePoint_CaptainCoordinate.
    internal static class NamespacePlaceholder { }
}

namespace MilestoneRewardManagement
{
    // Imported by GameManager_P279_Proto.
    internal static class NamespacePlaceholder { }
}

namespace WindowSpotterIII.UI
{
    // Imported by GameManager_WindowSpotterIII.
    internal static class NamespacePlaceholder { }
}

namespace Anything
{
    // Imported by GameManager_WindowSpotterIII.
    internal static class NamespacePlaceholder { }
}

namespace QuaraRex.Adventure.Tools
{
    // Imported by GameManager_P331_AL.
    internal static class NamespacePlaceholder { }
}

namespace QuaraRex.FractionGame
{
    // Imported by GameManager_P331_AL.
    internal static class NamespacePlaceholder { }
}

namespace Garneto
{
    // Imported by GameManager_P247_AL.
    internal static class NamespacePlaceholder { }
}

namespace Miraro.AntiCheat
{
    // Imported by HubTutorialRobot_AnimatedLesson.
    internal static class NamespacePlaceholder { }
}

namespace GoGo.Cosmos.Unity
{
    // Imported by AnimatedLessonMenuManager.
    internal static class NamespacePlaceholder { }
}
