// Stand-in for the namespaces of outside libraries that the scripts import but never use
// (tweening, localisation, analytics, JSON, behaviour trees and the maker's own framework names).
// Nothing in them is called; they exist so that the `using` lines compile.
namespace DG.Tweening { }
namespace I2.Loc { }
namespace ThinkingAnalytics { }
namespace Thinking { }
namespace fastJSON { }
namespace BehaviorDesigner.Runtime { }
namespace MILELOR { }
namespace MILELOR.Resource { }
namespace QuanotorFramework { }
namespace Actions { }

namespace Debugger
{
    // Imported by BuildInfo.cs and CookingInfo.cs and aliased by TimebackItem.cs; no member of it is
    // called.
    public static class Debug { }
}
