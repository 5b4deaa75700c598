// Stand-in for the story-data API's namespaces that the game names in using lines and uses nothing from
// (AccessCSAPI, Access.Project, Access.Stubs, Access.Interop.Util, Access.Online, Access.Online.Remote).
namespace AccessCSAPI { internal static class Namespace { } }
namespace Access.Project { internal static class Namespace { } }
namespace Access.Stubs { internal static class Namespace { } }
namespace Access.Interop.Util { internal static class Namespace { } }
namespace Access.Online { internal static class Namespace { } }
namespace Access.Online.Remote { internal static class Namespace { } }
