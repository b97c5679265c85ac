// Stand-in: empty namespaces of outside libraries (the AJAX Control Toolkit and the Wilson
// O/R mapper) that the pages import but whose types they do not use.
namespace AjaxControlToolkit { }
namespace Wilson.ORMapper { }
