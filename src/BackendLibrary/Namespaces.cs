// Namespaces that existing files import but use nothing from.
namespace UtilsLibrary.Extensions { }
namespace BackendLibrary.Backend.JsonParser { }
namespace BackendLibrary.Backend.ModelFolder.Specifications.Characteristics { }
namespace BackendLibrary.ModelFolder.Bonus.Discount { }
namespace BackendLibrary.ModelFolder.DeliveryMenu { }
namespace BackendLibrary.UiAbstraction.InfoScreen { }
