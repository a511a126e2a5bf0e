// Stand-in for Unity namespaces that the scripts import but never use: declared empty.
namespace UnityEngine.Video { }
namespace UnityEngine.UIElements { }
namespace UnityEngine.TextCore.Text { }
namespace UnityEngine.Rendering { }
namespace UnityEngine.Audio { }
