// Short names by which the hub's code reaches these namespaces and types.
global using SharedUI = MELSAVEL.Common.SharedUI;
global using NotificationManagerServices = MELSAVEL.Common.SharedUI.NotificationManagerServices;
global using APICalls = MELSAVEL.Common.APICalls;
global using DocLink_Enums = MELSAVEL.Common.Enums.DocLink_Enums;
global using IDispenseSettingsService = MELSAVEL.Common.Services.Settings.IDispenseSettingsService;
global using HaloPayProvider = MELSAVEL.Common.Enums.PaymentProvider;
global using Utility = MELSAVEL.Common.Utility;
