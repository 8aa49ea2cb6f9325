// Namespaces that existing files import but use nothing from.
namespace BackendLibrary.Backend.EngineFolder.Processors { }
namespace BackendLibrary.Backend.EngineFolder.Logic { }
namespace BackendLibrary.Backend.Service.SafeBridge { }
namespace BackendLibrary.Backend.Utils.Exceptions { }
namespace BackendLibrary.utils.logger { }
namespace UtilsLibrary.Extensions { }
namespace Com.Google.LP.Backend.RequestPinger { }
namespace BackendLibrary.Backend.ModelFolder.Cards.Events { }
namespace BackendLibrary.Backend.ModelFolder.Cards.Stamps { }
namespace BackendLibrary.Backend.JsonParser { }
namespace BackendLibrary.Backend.ModelFolder.Specifications.Characteristics { }
namespace BackendLibrary.ModelFolder.Bonus.Discount { }
namespace BackendLibrary.ModelFolder.DeliveryMenu { }
namespace BackendLibrary.UiAbstraction.InfoScreen { }
