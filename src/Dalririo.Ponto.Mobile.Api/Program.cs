/*
 * Configures and starts the web host. Settings come from dalririo.ini plus the encrypted file read
 * through ConfigurationWriterSource. Requests are authenticated by JWT bearer tokens checked
 * against the symmetric key that UsuarioManager.ChaveAssinatura returns for the content root.
 * Services come from the AddDalririoPontoMobile chain and the infrastructure registration. An
 * inline middleware wraps authentication, authorization and the controllers, turning the domain's
 * exceptions into JSON answers.
 */
using Dalririo.Ponto.Mobile.Api.Services;
using Dalririo.Ponto.Mobile.Domain;
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Exceptions;
using Dalririo.Ponto.Mobile.Infra.Data;
using Dalririo.Ponto.Mobile.Options;
using FluentValidation;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);

// The legacy INI ([Base Dados]) and the file that ConfigurationWriter writes, which must exist.
builder.Configuration.AddIniFile("dalririo.ini");
// Appending an empty string creates the file when it is absent and leaves existing content as it
// is, so the reload-on-change source below always finds a file to watch.
File.AppendAllText(Path.Combine(builder.Environment.ContentRootPath, ConfigurationWriter.DefaultFileName), string.Empty);
((IConfigurationBuilder)builder.Configuration).Add(new ConfigurationWriterSource { Path = ConfigurationWriter.DefaultFileName, ReloadOnChange = true });

builder.Services.AddControllers();
builder.Services.AddApiVersioning();
// Issuer and audience are not checked, so only the signature and the library's default checks,
// such as lifetime, decide whether a token is accepted.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options => options.TokenValidationParameters = new TokenValidationParameters
    {
        IssuerSigningKey = new SymmetricSecurityKey(UsuarioManager.ChaveAssinatura(builder.Environment.ContentRootPath)),
        ValidateIssuer = false,
        ValidateAudience = false
    });
builder.Services.AddAuthorization();
builder.Services.AddHttpContextAccessor();
builder.Services.AddDbContext<UsuarioDbContext>();
builder.Services.AddDalririoPontoMobile(builder.Configuration, builder.Environment)
    .AddUsuarioService<UsuarioManager>()
    .AddConfigurationWriter<ConfigurationWriter>()
    .AddMailTemplate(options => builder.Configuration.GetSection(TemplateEmailOptions.TemplateEmail).Bind(options));
builder.Services.AddDalririoPontoMobileInfraData();

var app = builder.Build();

// The domain's exceptions as answers; any other keeps the framework's default.
app.Use(async (context, next) =>
{
    try
    {
        await next();
    }
    catch (HttpStatusException exception)
    {
        // The exception's Status becomes the response code; for example, a Status of 404 gives 404
        // with Result(false, message) as the body.
        context.Response.StatusCode = (int)exception.Status;
        await context.Response.WriteAsJsonAsync(new Result(false, exception.Message));
    }
    catch (ValidationException exception)
    {
        context.Response.StatusCode = StatusCodes.Status400BadRequest;
        await context.Response.WriteAsJsonAsync(new ValidationResult(exception));
    }
});
// These run inside the middleware above, so an exception from a controller reached through them is
// caught there.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.Run();

public partial class Program
{
}
