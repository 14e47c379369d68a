/*
 * Sets up a MAUI app's dependency injection, Shell routes and configuration from an assembly and a
 * set of chained registration helpers. AddPages and AddPageRoutes scan the assembly's types for
 * pages and view models. UseJsonSettings merges an embedded JSON resource into the builder's
 * configuration. AddAllZENTAVEXServices pulls in snack bar, attachment and storage services, and
 * the attachment step in turn adds permission, prompt, media picker and file directory
 * registrations. Several helpers also call Routing.RegisterRoute, so they change global Shell
 * routing state as well as the service collection.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Media;
using ZENTAVEX.Mobile.Maui.Helpers;
using ZENTAVEX.Mobile.Maui.Models;
using ZENTAVEX.Mobile.Maui.Services;
using ZENTAVEX.Mobile.Maui.Services.Interfaces;
using ZENTAVEX.Mobile.Maui.ViewModels;
using ZENTAVEX.Mobile.Maui.Views;

namespace ZENTAVEX.Mobile.Maui;

public static class StartupExtensions
{
    public static void AddPages(this IServiceCollection services, Assembly assembly)
    {
        // IsSubclassOf matches indirect subclasses too, but not ContentPage itself.
        var contentPageServices = assembly.DefinedTypes.
                                    Where(e => e.IsSubclassOf(typeof(ContentPage)));

        foreach (var type in contentPageServices)
            services.AddTransient(type.AsType());

        // IsAssignableFrom matches any type deriving from ObservableObject, directly or not, and
        // only types defined in this assembly are scanned.
        var viewModels = assembly.DefinedTypes.
            Where(e => typeof(ObservableObject).IsAssignableFrom(e));

        foreach (var type in viewModels)
            services.AddTransient(type.AsType());
    }

    public static void AddPageRoutes(Assembly assembly, Type[] pagesRegisteredInAppShell)
    {
        var contentPages = assembly.DefinedTypes.
                                    Where(e => e.IsSubclassOf(typeof(ContentPage)));

        foreach (var page in contentPages)
        {
            var pageType = page.AsType();
            // Pages already declared in AppShell are skipped. Every other page becomes navigable
            // by its simple class name, for example FileDirectoryPage gets the route
            // "FileDirectoryPage".
            if (!pagesRegisteredInAppShell.Contains(pageType))
            {
                Routing.RegisterRoute(page.Name, pageType);
            }

        }
    }

    public static void UseJsonSettings(MauiAppBuilder builder, Assembly assembly)
    {
        // The resource name is the assembly name plus ".appsettings.json", so for an assembly
        // named App the embedded resource must be App.appsettings.json.
        using var stream = assembly.GetManifestResourceStream($"{assembly.GetName().Name}.appsettings.json");
        if(stream is null)
        {
            throw new FileNotFoundException($"appsettings.json not found in {assembly.GetName().Name}");
        }

        // Build reads the stream right away, before the using declaration disposes it at method
        // exit.
        _ = builder.Configuration.AddConfiguration(new ConfigurationBuilder()
                                        .AddJsonStream(stream)
                                        .Build());
    }

    public static void AddAllZENTAVEXServices(this IServiceCollection services)
    {
        services.AddSnackBarService();
        services.AddAttachmentService();
        services.AddScoped<IStorageService, StorageService>();
    }

    public static void AddSnackBarService(this IServiceCollection services)
    {
        services.AddScoped<ISnackBarService, SnackBarService>();
    }

    public static void AddPromptService(this IServiceCollection services)
    {
        // TryAdd keeps only the first registration, so reaching this through AddPermissionService
        // more than once adds no duplicate.
        services.TryAddScoped<IPromptService, PromptService>();
    }

    public static void AddAttachmentService(this IServiceCollection services)
    {
        services.AddScoped<IAttachmentService, AttachmentService>();
        services.AddPermissionService();
        // Each scope gets the shared MediaPicker.Default instance, not a new object.
        services.AddScoped<IMediaPicker>(_ => MediaPicker.Default);
        services.AddFileDirectyPage();
    }

    public static void AddPermissionService(this IServiceCollection services)
    {
        services.TryAddScoped<IPermissionsService, PermissionsService>();
        services.TryAddScoped<IExtendedPermissionService, ExtendedPermissionService>();
        services.AddPromptService();
    }

    public static void AddDisplayImagePage(this IServiceCollection services)
    {
        services.AddTransient<DisplayImagePage>();
        services.AddTransient<DisplayImageViewModel>();
        Routing.RegisterRoute("DisplayImagePage", typeof(DisplayImagePage));
    }

    public static void AddFileDirectyPage(this IServiceCollection services)
    {
        services.AddTransient<FileDirectoryPage>();
        services.AddTransient<FileDirectoryViewModel>();
        Routing.RegisterRoute("FileDirectoryPage", typeof(FileDirectoryPage));
    }

    public static void AddRestService(this IServiceCollection services, RestServiceOptions restServiceOptions)
    {
        services.AddHttpClient();

        services.AddSingleton<IRestService, RestService>();
        services.AddSingleton<ITokenlessRestService, TokenlessRestService>();
        // The caller's options instance is shared as a singleton by the REST services.
        services.AddSingleton(restServiceOptions);
        services.AddTransient<IRestServiceHelper, RestServiceHelper>();
    }

    public static void AddMSAuthService(this IServiceCollection services, MSAuthOptions mSAuthOptions)
    {
        services.AddScoped<IMSAuthService, MSAuthService>();
        // The factory is built on every call, but TryAdd keeps only the first. When both
        // AddMSAuthService and AddMSGraphService run, the options from whichever runs first are
        // the ones used.
        services.TryAddSingleton<MSAuthOptionsFactory>(new MSAuthOptionsFactory(mSAuthOptions));
    }

    public static void AddMSGraphService(this IServiceCollection services, MSAuthOptions mSAuthOptions)
    {
        services.AddScoped<IMSGraphService, MSGraphService>();
        services.TryAddSingleton<MSAuthOptionsFactory>(new MSAuthOptionsFactory(mSAuthOptions));
    }

}
