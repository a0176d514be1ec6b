// 这几个名称空间只被 using 引用，其中的类型不在源码中
namespace Selvoza.Lib.HomeBase
{
}

namespace Selvoza.Lib.Ctl
{
}

namespace Selvoza.Lib.Print.PrintDocumentEx
{
}
