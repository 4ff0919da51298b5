// Stand-in for plug-ins the scripts only import (using) and never call: each namespace needs one type to exist for `using`.
namespace Boomlagoon.JSON { internal static class ImportedOnly { } }
namespace SimpleJSON { internal static class ImportedOnly { } }
namespace GUIAnimator { internal static class ImportedOnly { } }
namespace MarchingBytes { internal static class ImportedOnly { } }
namespace Spine.Unity { internal static class ImportedOnly { } }
namespace UnityEngine.UI.Extensions { internal static class ImportedOnly { } }
namespace TUI { internal static class ImportedOnly { } }
namespace WhiteJson { internal static class ImportedOnly { } }
namespace PDNA { internal static class ImportedOnly { } }
namespace GameDatas { internal static class ImportedOnly { } }
